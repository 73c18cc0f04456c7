// Stand-in for the game's scenes, prefabs and Resources (Unity's scene and asset files): blank placeholders for all art and sound.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    // Scene 0 is the menu and hangar, scene 1 ("level") the battle.
    public static void Build(int scene)
    {
        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        if (scene == 0)
        {
            new GameObject("Constants").AddComponent<Constants>();
            Fill(new GameObject("GUI").AddComponent<GUIController>());
            Box(new GameObject("floor"), new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
            return;
        }
        // A fixed side view along -x that shows the whole of the longest map, start to finish.
        camera.transform.position = new Vector3(400, 20, 265);
        camera.transform.rotation = Quaternion.Euler(0, -90, 0);
        var level = new GameObject("LevelController").AddComponent<LevelController>();
        level.maps = new Object[] { Host.Prefab(() => Map(2)), Host.Prefab(() => Map(4)), Host.Prefab(() => Map(7)) };
    }

    // Every texture field a blank placeholder named after it, every style with a placeholder background, every clip named after its field.
    static void Fill(GUIController gui)
    {
        foreach (var field in typeof(GUIController).GetFields())
        {
            if (field.FieldType == typeof(Texture2D)) field.SetValue(gui, Blank(field.Name));
            if (field.FieldType == typeof(AudioClip)) field.SetValue(gui, new AudioClip { name = field.Name });
            if (field.FieldType == typeof(GUIStyle)) field.SetValue(gui, new GUIStyle { normal = new GUIStyleState { background = Blank(field.Name) } });
        }
    }

    static Texture2D Blank(string name) { return new Texture2D(128, 128) { name = name }; }

    // Resources: the 14 tanks, the hit sounds and the HP bar textures.
    public static Object Resource(string path)
    {
        var parts = path.Split('/');
        var name = parts[parts.Length - 1];
        int campaign = parts[0] == "tanks" && parts.Length == 4 && parts[2] == name ? System.Array.IndexOf(new[] { "reich", "ussr" }, parts[1]) + 1 : 0;
        if (campaign > 0 && Enumerable.Range(1, 7).Any(i => Constants.getTankName(i, campaign) == name)) return Tank(name);
        if (path == "sounds/armorhit" || path == "sounds/death" || path == "sounds/ricochet") return new AudioClip { name = name };
        if (path == "gui/HPPanel" || path == "gui/HPprogres" || path == "gui/HPprogresEn") return Blank(name);
        return null;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }

    // A map with n enemy positions 60 apart from z = 100 (placed at (-5, 0, -116)), the finish 60 beyond the last.
    static GameObject Map(int n)
    {
        float finish = 100 + 60 * n;
        var map = new GameObject("map" + n) { tag = "map" };
        Box(map, new Vector3(5, -5, 116 + (finish + 10) / 2), new Vector3(20, 10, finish + 70));
        for (int i = 1; i <= n; i++) Child(map, "enemypos" + i, new Vector3(5, 0, 116 + 40 + 60 * i));
        Child(map, "finish", new Vector3(5, 0, 116 + finish));
        return map;
    }

    // One tank for all names: hull 4 x 8 x 8 on three wheels a side, gun at height 8 with its point ahead of the hull.
    static GameObject Tank(string name)
    {
        var tank = new GameObject(name) { tag = "tank" };
        tank.AddComponent<Rigidbody>().mass = 100;
        Box(tank, new Vector3(0, 5, 0), new Vector3(4, 8, 8));
        var tc = tank.AddComponent<TankController>();
        Child(tank, "HP", new Vector3(0, 12, 0));
        Child(Child(Child(tank, "gun", new Vector3(0, 8, 1)), "Gun", new Vector3()), "gunPoint", new Vector3(0, 0, 5));
        Child(tank, "wp", new Vector3(0, 0, 15));
        Child(tank, "Body", new Vector3(0, 5, 0)).AddComponent<MeshRenderer>().material = new Material { name = "body" };
        tc.COM = Child(tank, "COM", new Vector3(0, 2, 0)).transform;
        tc.leftTrack = Track(tank, "LTrack", -1.5f);
        tc.rightTrack = Track(tank, "RTrack", 1.5f);
        tc.leftTrackWheels = Row(tank, "LWheel", -1.5f, 0.5f);
        tc.leftTrackBones = Row(tank, "LBone", -1.5f, 0);
        tc.leftTrackUpperWheels = new[] { Child(tank, "LUpperWheel", new Vector3(-1.5f, 1.5f, 0)).transform };
        tc.rightTrackWheels = Row(tank, "RWheel", 1.5f, 0.5f);
        tc.rightTrackBones = Row(tank, "RBone", 1.5f, 0);
        tc.rightTrackUpperWheels = new[] { Child(tank, "RUpperWheel", new Vector3(1.5f, 1.5f, 0)).transform };
        tc.wheelCollider = new GameObject("WheelCollider");
        var wheel = tc.wheelCollider.AddComponent<WheelCollider>();
        wheel.radius = 0.5f;
        wheel.suspensionDistance = 0.2f;
        tc.wheelRadius = 0.5f;
        tc.minBrakeTorque = 100;
        tc.shell = new GameObject("Shell") { tag = "shell" };
        tc.shell.AddComponent<Rigidbody>();
        Box(tc.shell, new Vector3(), new Vector3(0.4f, 0.4f, 0.4f)).isTrigger = true;
        tc.shell.AddComponent<Shell>();
        tc.detonatorPrefab = new GameObject("Detonator");
        tc.detonatorPrefab.AddComponent<Detonator>();
        tc.sizeDet = 1;
        tc.deathForce = 2500;
        tc.deathMaterial = new Material { name = "deathMaterial" };
        tc.gunAudio = new AudioClip { name = "gunAudio" };
        tc.engineAudio = new AudioClip { name = "engineAudio" };
        return tank;
    }

    static GameObject Track(GameObject tank, string name, float x)
    {
        var track = Child(tank, name, new Vector3(x, 0.5f, 0));
        track.AddComponent<MeshRenderer>().material = new Material { name = name };
        return track;
    }

    static Transform[] Row(GameObject tank, string name, float x, float y)
    {
        return new[] { -3, 0, 3 }.Select(z => Child(tank, name + (z + 3) / 3, new Vector3(x, y, z)).transform).ToArray();
    }
}
