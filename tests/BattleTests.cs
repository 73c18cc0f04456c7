using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    // BATTLE loads the level; the player's tank gets its upgraded stats, the level's enemies
    // (LevelController's table) stand at the map's enemy positions with their stats and walls.
    [Theory]
    [InlineData(1, "MS-1,MS-1")]
    [InlineData(4, "MS-1,MS-1,MS-1,MS-1,T-26,T-26,T-26")]
    public void BattleStartPlacesTheTanks(int level, string enemies)
    {
        // reich11 at 1 and reich13 at 2 lift the first tank to damage 39 and HP 144, from the 30
        // and 90 the hangar shows with no upgrades.
        Game.Start(("reichL", level), ("reich11", 1), ("reich13", 2));
        Game.Do("click PLAY", "click thirdReichTex", "click " + level, "click BATTLE", "wait 1");
        var player = Game.Tank("MainTank");
        Assert.Equal((39, 20, 144, 144), (player.damage, player.rof, player.maxHp, player.hp));
        Assert.Same(Constants.reichTanks[0], player.ti);
        var list = Game.Enemies();
        Assert.Equal(enemies, string.Join(",", list.Select(e => e.name.Replace("(Clone)", ""))));
        for (int i = 0; i < list.Length; i++)
        {
            var e = list[i];
            Assert.Same(Constants.ussrTanks[e.name == "MS-1(Clone)" ? 0 : 1], e.ti);
            Assert.Equal((e.ti.gun[0], e.ti.turret[0], e.ti.hull[0], e.ti.hull[0]), (e.damage, e.rof, e.maxHp, e.hp));
            // Enemy positions are 60 apart from z 100, and each wall stands 15 in front of its
            // enemy, toward the player.
            Assert.Equal(100 + 60 * i, e.transform.position.z, 1);
            Assert.Equal(e.transform.position.z - 15, e.wall.transform.position.z, 1);
        }
    }

    // The II button or Escape pauses (time stops): RESUME or Escape goes on (the engine sounds again), TO HANGAR leaves.
    [Fact]
    public void PauseStopsTime()
    {
        Game.Battle();
        Assert.Contains("label: PAUSE", Game.Do("click II", "wait 1"));
        float time = Time.time;
        Game.Do("wait 10");
        // Time.time stands still while paused, however many frames run.
        Assert.Equal(time, Time.time);
        Assert.DoesNotContain("PAUSE", Game.Do("click RESUME", "wait 1"));
        Assert.True(Time.time > time);
        Assert.Contains("label: PAUSE", Game.Do("press Escape", "wait 1"));
        Assert.Contains("sound: engineAudio", Game.Do("press Escape"));
        Assert.Contains("label: PAUSE", Game.Do("press Escape", "wait 1"));
        time = Time.time;
        Game.Do("wait 10");
        Assert.Equal(time, Time.time);
        // Leaving from the pause puts the time scale back to 1.
        var screen = Game.Do("click TO HANGAR", "wait 1");
        Assert.Contains("BATTLE", screen);
        Assert.Equal(1, Time.timeScale);
    }

    // The arrows drive back and forward, the brake letting go once the tank has stopped (a living enemy's wall
    // stops it); wheels and tracks turn; the engine's pitch follows the speed; the level bar fills toward the finish.
    [Fact]
    public void ArrowsDriveTheTank()
    {
        var me = Game.Battle();
        Game.Do("wait 20");
        var wheel = me.leftTrackWheels[0].localRotation;
        // The level bar is the progresTex line drawn at x 22.
        var bar = Game.Do("press RightArrow", "wait 50").Split('\n').Single(l => l.StartsWith("texture: progresTex (x:22.00"));
        Assert.True(me.transform.position.z > 10);
        // 220 is the finish of the two-enemy map (100 + 60 × 2), so the bar reaches its full 1876
        // there; at z 110 it would be 938.
        float full = 1876 * me.transform.position.z / 220;
        Assert.InRange(float.Parse(bar.Split("width:")[1].Split(',')[0], System.Globalization.CultureInfo.InvariantCulture), full - 0.1f, full + 0.1f);
        Assert.NotEqual(wheel, me.leftTrackWheels[0].localRotation);
        Assert.NotEqual(0, me.rightTrack.renderer.material.GetTextureOffset("_MainTex").y);
        Assert.True(me.engineSource.pitch > 0.9f);
        Game.Do("release RightArrow", "press LeftArrow", "wait 30");
        float z = me.transform.position.z;
        Assert.True(me.rigidbody.velocity.z < 0);
        Game.Do("wait 30");
        Assert.True(me.transform.position.z < z - 5);
        Game.Do("release LeftArrow", "press RightArrow", "wait 270");
        // The first enemy's wall is at z 85 (100 - 15), so the tank halts at 80 to 81 and stays
        // there.
        Assert.InRange(me.transform.position.z, 80, 81);
        Assert.Equal(0, me.rigidbody.velocity.z);
    }

    // The pads drive and aim as the keys do, a finger on the drive pad leaving the aim alone; the gun rises 20 degrees
    // and sinks 10, no further.
    [Fact]
    public void PadsAndGunLimits()
    {
        var me = Game.Battle();
        Game.Do("touch 260 80 Stationary", "wait 50");
        Assert.True(me.transform.position.z > 5);
        Game.Do("touch 260 80 Ended");
        Assert.Equal(0, me.accelerate);
        Game.Do("touch 1830 630 Stationary", "wait 150");
        Assert.InRange(me.gun.localRotation.x, -0.177f, -0.1745f);
        Game.Do("touch 1830 630 Ended", "press DownArrow", "wait 200");
        // Sinking 10 degrees about x gives a local rotation x of sin 5°, about 0.0872.
        Assert.InRange(me.gun.localRotation.x, 0.0872f, 0.089f);
        // Both pads touched in the same frame must give aiming and driving at once.
        Host.Touch(new Vector2(1830, 630), TouchPhase.Stationary);
        Host.Touch(new Vector2(260, 80), TouchPhase.Stationary);
        Game.Do("wait 1");
        Assert.Equal((1, 1), (me.aiming, me.accelerate));
    }

    // Space fires when the reload bar is full: a shell flies from the gun with a flash and recoil.
    [Fact]
    public void SpaceFiresWhenReloaded()
    {
        var me = Game.Battle();
        Game.Do("press Space");
        // At the start of the battle the gun is not yet reloaded, so Space does nothing.
        Assert.Empty(Game.Shells());
        Game.Until(() => Game.Reloaded(me));
        var screen = Game.Do("press Space");
        Assert.Contains("sound: gunAudio", screen);
        var shell = Assert.Single(Game.Shells());
        Assert.Equal((me.damage, me.ti.id), (shell.GetComponent<Shell>().damage, shell.GetComponent<Shell>().lvl));
        Assert.Equal(700, shell.rigidbody.velocity.z, 1);
        Assert.Equal(-4, me.rigidbody.velocity.z, 1);
        Assert.Equal(me.sizeDet, GameObject.Find("Detonator(Clone)").GetComponent<Detonator>().size);
        // The flash appears at the gun point, 6 ahead of the tank's centre: the gun at z 1 plus
        // gunPoint at 5.
        Assert.Equal(me.transform.position.z + 6, GameObject.Find("Detonator(Clone)").transform.position.z, 1);
    }

    // A shell dies when it hits the map, or after 5 s in the air.
    [Fact]
    public void ShellDiesOnTheMapOrAfterFiveSeconds()
    {
        var me = Game.Battle();
        // With the gun lowered for 60 frames, the shell meets the map within 10 frames.
        Game.Do("press DownArrow", "wait 60", "release DownArrow");
        Game.Until(() => Game.Reloaded(me));
        Game.Do("press Space");
        var shell = Assert.Single(Game.Shells()).GetComponent<Shell>();
        Game.Do("wait 10");
        // A destroyed object compares equal to null, yet its fields can still be read.
        Assert.True(shell == null);
        Assert.Equal(0, shell.damage);
        // With the gun raised, the shell stays in the air, and its 5 s end falls between 240 and
        // 260 frames after the shot.
        Game.Do("press UpArrow", "wait 150", "release UpArrow");
        Game.Until(() => Game.Reloaded(me));
        Game.Do("press Space");
        // The player's shell flies toward +z, and enemy shells fly toward -z.
        shell = Game.Shells().Single(s => s.rigidbody.velocity.z > 0).GetComponent<Shell>();
        Game.Do("wait 240");
        Assert.True(shell != null);
        Game.Do("wait 20");
        Assert.True(shell == null);
    }

    // Enemies aim at the player's gun and fire when reloaded; their shots hit the player's hull.
    [Fact]
    public void EnemiesAimAndFire()
    {
        var me = Game.Battle();
        var enemy = Game.Enemies()[0];
        Game.Do("wait 100");
        Assert.InRange(enemy.gun.localRotation.x, 0.005f, 0.03f);
        Assert.Empty(Game.Shells());
        Game.Until(() => Game.Shells().Length > 0);
        Assert.True(Time.time - 0.1f >= enemy.shotTime);
        Assert.True(Game.Shells()[0].rigidbody.velocity.z < -600);
        // The player starts at 90 HP, so any hit brings it below 90.
        Game.Until(() => me.hp < 90);
    }

    // An enemy off the screen holds its fire.
    [Fact]
    public void EnemiesOffScreenHoldFire()
    {
        Game.Prefs();
        // A 400-wide screen leaves the enemies out of view.
        Player.Start("-screen-width", "400", "-screen-height", "1080");
        Game.Do("click PLAY", "click thirdReichTex", "wait 1", "click 1", "click BATTLE", "wait 300");
        Assert.Empty(Game.Shells());
    }

    // A hit of a shell 3 or more levels higher always pierces; damage x the enemy's level is earned in cash;
    // a dead enemy turns dark, loses its wall and its HP bar, is pushed away and goes.
    [Fact]
    public void KillingAnEnemy()
    {
        // Tank 7 is 3 or more levels above level 3's enemies, so its first hit pierces whatever
        // the roll.
        Game.Start(("reichL", 3), ("reichTankUnlock", 7), ("reichSelectTank", 7));
        Game.Do("click PLAY", "click thirdReichTex", "wait 1", "click 3", "click BATTLE", "wait 1");
        var me = Game.Tank("MainTank");
        var enemy = Game.Enemies()[0];
        var wall = enemy.wall;
        Game.Do("press RightArrow");
        Game.Until(() => Game.Reloaded(me) && me.rigidbody.velocity.z == 0);
        // Stopped at the first wall, within reach of the first enemy.
        Assert.InRange(me.transform.position.z, 80, 81);
        var screen = Game.Do("press Space", "wait 2");
        Assert.Contains("sound: death", screen);
        Assert.Equal(0, enemy.hp);
        Assert.Equal(144 * 2, me.guiController.cash);
        Assert.True(wall == null);
        Assert.Equal("deathMaterial", enemy.transform.Cast<Transform>().Single(t => t.name == "Body").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("LTrack", enemy.leftTrack.renderer.material.name);
        // One "/144" line is left, because the dead enemy's HP bar is gone.
        Assert.Equal(1, Game.Count(screen, "/144"));
        Assert.True(enemy.rigidbody.velocity.x > 0);
        Game.Do("wait 50");
        // With the wall gone, the tank drives on past where it stopped.
        Assert.True(me.transform.position.z > 90);
        Game.Until(() => enemy == null);
    }

    // A shell of the enemy's own level pierces on a roll of 41 or more, taking its damage +/- 30%;
    // else it bounces up with the ricochet sound.
    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void PierceOrBounce(int seed, bool pierces)
    {
        var me = Game.Battle();
        var enemy = Game.Enemies()[0];
        Game.Do("press RightArrow");
        Game.Until(() => Game.Reloaded(me) && me.rigidbody.velocity.z == 0);
        // The seed fixes the pierce roll: seed 1 bounces, seed 2 pierces.
        Random.seed = seed;
        Game.Do("press Space");
        var shell = Game.Shells().Single(s => s.rigidbody.velocity.z > 0);
        var screen = Game.Do("wait 1");
        Assert.Equal(pierces, shell == null);
        if (pierces)
        {
            Assert.Contains("sound: armorhit", screen);
            // A damage of 30, ±30%, takes 21 to 39 off the enemy's 90.
            Assert.InRange(90 - enemy.hp, 21, 39);
            // Cash is damage × the enemy's level, which here is the damage itself.
            Assert.Equal(90 - enemy.hp, me.guiController.cash);
        }
        else
        {
            Assert.Contains("sound: ricochet", screen);
            Assert.Equal(90, enemy.hp);
            Assert.True(shell.rigidbody.velocity.y > 900);
        }
    }

    // Reaching the finish wins: the next level opens, a replay says so, Germany 15 opens the USSR,
    // USSR 15 is the victory; OK goes back and banks the cash.
    [Theory]
    [InlineData("reich", 1, 1, "new level!", "SELECT LEVEL")]
    [InlineData("reich", 1, 2, "You compleate level!", "SELECT LEVEL")]
    [InlineData("reich", 15, 15, "USSR campaighn!", "SELECT CAMPAIGHN")]
    [InlineData("ussr", 15, 15, "This is a victory!", "button 1: PLAY")]
    public void ReachingTheFinishWins(string camp, int level, int reached, string message, string next)
    {
        // The USSR run needs Germany finished (reichL 15) and the USSR open; the seventh tank,
        // with all three upgrades at 3, carries the fight.
        Game.Start(("reichL", camp == "ussr" ? 15 : reached), ("reichTankUnlock", 1), ("reichSelectTank", 1), ("ussrUnlock", camp == "ussr" ? 1 : 0),
            (camp + "L", reached), (camp + "TankUnlock", 7), (camp + "SelectTank", 7), (camp + "71", 3), (camp + "72", 3), (camp + "73", 3));
        Game.Do("click PLAY", camp == "reich" ? "click thirdReichTex" : "click ussrTex", "wait 1", "click " + level, "click BATTLE", "wait 1");
        var me = Game.Tank("MainTank");
        var screen = Game.Fight(me);
        int cash = me.guiController.cash;
        Assert.Contains("label: " + message, screen);
        // Cash shows with comma thousands and a trailing space.
        Assert.Contains("label: $" + cash.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + " ", screen);
        Assert.True(me.transform.position.z > GameObject.Find("finish").transform.position.z);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(next, Game.Do("click OK", "wait 1"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(cash, PlayerPrefs.GetInt(camp + "USD"));
        // Only a win at the highest level reached opens the next one, and never past 15.
        Assert.Equal(reached == level && level < 15 ? level + 1 : reached, PlayerPrefs.GetInt(camp + "L"));
        // Winning level 15 leaves the USSR open, while lower levels leave it shut.
        Assert.Equal(level == 15 ? 1 : 0, PlayerPrefs.GetInt("ussrUnlock"));
    }

    // The player's death shows "Your tank is destroyed!": restart the level or go TO HANGAR, the cash banked either way.
    [Fact]
    public void DefeatBanksTheCash()
    {
        var me = Game.Battle();
        // Standing still and firing, the player is worn down by the enemies within 5000 frames.
        void FireUntilDestroyed() => Game.Until(() =>
        {
            if (Game.Reloaded(me)) Game.Do("press Space");
            return me.guiController.isGameOver;
        }, 5000);
        FireUntilDestroyed();
        int cash = me.guiController.cash;
        Assert.True(cash > 0);
        Assert.Contains("label: Your tank is destroyed!", Game.Do("wait 1"));
        // The restart keeps the banked cash but starts the battle's cash and HP afresh.
        Game.Do("click restartTex", "wait 1");
        me = Game.Tank("MainTank");
        Assert.Equal(me.maxHp, me.hp);
        Assert.Equal(0, me.guiController.cash);
        Assert.Equal(cash, PlayerPrefs.GetInt("reichUSD"));
        FireUntilDestroyed();
        // The second battle's cash is added to the bank as well.
        cash += me.guiController.cash;
        var screen = Game.Do("wait 1", "click TO HANGAR", "wait 1");
        Assert.Contains("BATTLE", screen);
        Assert.Equal(cash, PlayerPrefs.GetInt("reichUSD"));
    }

    // Once level 4 is reached the hangar asks for a rating: "Don't Rate" closes it, "Rate Now" opens the store's address.
    [Theory]
    [InlineData("Rate Now", true)]
    [InlineData("Don't Rate", false)]
    public void RateDialogAfterLevelFour(string button, bool opens)
    {
        // Winning level 3 reaches level 4, and clicking level 4 then brings up the rating dialog.
        Game.Start(("reichL", 3), ("reichTankUnlock", 7), ("reichSelectTank", 7));
        Game.Do("click PLAY", "click thirdReichTex", "wait 1", "click 3", "click BATTLE", "wait 1");
        Game.Fight(Game.Tank("MainTank"));
        Assert.Contains("label: Hey there,", Game.Do("click OK", "wait 1", "click 4", "wait 1"));
        Assert.Equal(opens, Game.Do("click " + button).Contains("open: market://details?id=com.GarreBex"));
        Assert.DoesNotContain("Hey there", Game.Do("wait 1"));
    }
}
