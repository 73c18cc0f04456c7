/*
 * Sets up one enemy level. It picks the opposing side from the player's side, and uses the level
 * number to choose a list of enemy tank ids and a map prefab index. It then instantiates the map
 * and loads, configures and places each enemy tank from Resources. Each tank takes its stats from
 * the Constants table entry for its id and spawns at a map child named after its place in the
 * list. Each tank also gets its own box-collider wall, placed at its wp child. Every tank looks up
 * an object named GUI and takes its GUIController.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
    
    /// <summary>
    /// Map prefabs indexed by mapId; the levels below use indices 0 to 2, so at least three entries
    /// are needed.
    /// </summary>
    public Object[] maps;
    /// <summary>
    /// The map instance created by InitLevel; spawn points are searched among its direct children.
    /// </summary>
    public GameObject map;

    // Use this for initialization
    void Start () {

       
    }

    // Update is called once per frame

    void Update () {
	    
    }
    public void InitLevel(int level, int camp1)
    {
        int camp2 = camp1;
        // The enemy side is the other side: camp1 = 1 gives camp2 = 2, and any other camp1 (for
        // example 2) gives camp2 = 1 and the "tanks/reich/" folder below.
        if (camp1 == 1)
        {
            camp2 = 2;
        }
        else {
            camp2 = 1;
        }
        int[] tanks = null;
        int mapId = 0;
        // Each entry in tanks is a 1-based tank id, one per enemy, and its position i picks spawn
        // point enemypos(i+1); level must be 1 to 15, since any other value leaves tanks null and
        // mapId 0.
        switch (level)
        {
            case 1:
                tanks = new int[] { 1, 1 };
                mapId = 0;
                break;
            case 2:
                tanks = new int[] { 1, 1, 1, 1 };
                mapId = 1;
                break;
            case 3:
                tanks = new int[] { 2, 2 };
                mapId = 0;
                break;
            case 4:
                tanks = new int[] { 1, 1, 1, 1, 2, 2, 2 };
                mapId = 2;
                break;
            case 5:
                tanks = new int[] { 2, 2, 3, 3 };
                mapId = 1;
                break;
            case 6:
                tanks = new int[] { 3, 3, 3, 3 };
                mapId = 1;
                break;
            case 7:
                tanks = new int[] { 3, 3, 4, 4 };
                mapId = 1;
                break;
            case 8:
                tanks = new int[] { 4, 4, 4, 4 };
                mapId = 1;
                break;
            case 9:
                tanks = new int[] { 4, 4, 5, 5 };
                mapId = 1;
                break;
            case 10:
                tanks = new int[] { 4, 4, 4, 4, 5, 5, 5 };
                mapId = 2;
                break;
            case 11:
                tanks = new int[] { 5, 5, 6, 6 };
                mapId = 1;
                break;
            case 12:
                tanks = new int[] { 6, 6, 6, 6 };
                mapId = 1;
                break;
            case 13:
                tanks = new int[] { 5, 6, 6, 7 };
                mapId = 1;
                break;
            case 14:
                tanks = new int[] { 5,5,6, 6, 6, 7, 7 };
                mapId = 2;
                break;
            case 15:
                tanks = new int[] { 5,5, 6, 6, 7, 7,7 };
                mapId = 2;
                break;
        }
        // The map is moved before spawn points are read, so the enemy positions taken from its
        // children already include this offset.
        map = (GameObject)Instantiate(maps[mapId]);
        map.transform.position = new Vector3(-5, 0, -116);
        string pref = "tanks/";
        if (camp2 == 1)
        {
            pref += "reich/";
        }
        else
        {
            pref += "ussr/";
        }
        
        for (int i = 0; i < tanks.Length; i++)
        {
            // The prefab path repeats the tank name as folder and asset, e.g. pref "tanks/ussr/"
            // plus name N gives "tanks/ussr/N/N".
            string str = pref + Constants.getTankName(tanks[i], camp2) + "/" + Constants.getTankName(tanks[i],camp2);
            
            GameObject obj = (GameObject)Resources.Load(str);
            // Set on the loaded prefab so the clone already carries the reference when Instantiate
            // creates it; the instance gets it again below.
            obj.GetComponent<TankController>().guiController = GameObject.Find("GUI").GetComponent<GUIController>();
            GameObject tank = (GameObject)Instantiate(obj);
            TankController SC = tank.GetComponent<TankController>();
            SC.isPlayerTank = false;
            SC.inGame = true;
            if (camp2 == 1)
            {

                // Tank ids are 1-based, so id 4 reads entry 3; index 0 of hull, turret and gun
                // supplies the starting max HP, rate of fire and damage.
                SC.ti = Constants.reichTanks[tanks[i] - 1];

                SC.maxHp = Constants.reichTanks[tanks[i] - 1].hull[0];
                SC.hp = SC.maxHp;
                SC.rof = Constants.reichTanks[tanks[i] - 1].turret[0];
                SC.damage = Constants.reichTanks[tanks[i] - 1].gun[0];
            }
            else
            {
                SC.ti = Constants.ussrTanks[tanks[i] - 1];

                SC.maxHp = Constants.ussrTanks[tanks[i] - 1].hull[0];
                SC.hp = SC.maxHp;
                SC.rof = Constants.ussrTanks[tanks[i] - 1].turret[0];
                SC.damage = Constants.ussrTanks[tanks[i] - 1].gun[0];
            }
            SC.guiController = GameObject.Find("GUI").GetComponent<GUIController>();
            // rof is shots per minute, so rof 12 gives a 5 second gap that Update compares against
            // the time since lastFire.
            SC.shotTime = 60.0f / SC.rof;
            Vector3 ePos = new Vector3();
            foreach (Transform ch in map.transform)
            {
                
                // The first tank goes to enemypos1, the second to enemypos2 and so on; if no child
                // matches, ePos stays at the world origin.
                if (ch.name == "enemypos" + (i + 1).ToString())
                {
                    ePos = ch.position;
                    break;
                }
            }
            tank.transform.position = ePos;
            tank.transform.Rotate(new Vector3(0, 180, 0));
            // A new 200 by 400 by 1 box collider per tank, moved to the tank's wp child or left at
            // the origin if there is none; the tank destroys it when it dies.
            GameObject wall = new GameObject("wall");
            wall.AddComponent<BoxCollider>();
            wall.GetComponent<BoxCollider>().size = new Vector3(200, 400, 1);
            foreach (Transform ch in tank.transform)
            {
                if (ch.name == "wp")
                {
                    wall.transform.position = ch.position;
                    break;
                }
            }
            SC.wall = wall;
            
        }
    }
}
