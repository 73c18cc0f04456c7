using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    // Job 9: BATTLE loads the level; the player's tank gets its upgraded stats, the level's enemies
    // (LevelController's table) stand at the map's enemy positions with their stats and walls.
    [Theory]
    [InlineData(1, "MS-1,MS-1")]
    [InlineData(4, "MS-1,MS-1,MS-1,MS-1,T-26,T-26,T-26")]
    public void BattleStartPlacesTheTanks(int level, string enemies)
    {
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
            Assert.Equal(100 + 60 * i, e.transform.position.z, 1);
            Assert.Equal(e.transform.position.z - 15, e.wall.transform.position.z, 1);
        }
    }

    // Job 16: the II button or Escape pauses (time stops): RESUME goes on, TO HANGAR leaves.
    [Fact]
    public void PauseStopsTime()
    {
        Game.Battle();
        Assert.Contains("label: PAUSE", Game.Do("click II", "wait 1"));
        float time = Time.time;
        Game.Do("wait 10");
        Assert.Equal(time, Time.time);
        Assert.DoesNotContain("PAUSE", Game.Do("click RESUME", "wait 1"));
        Assert.True(Time.time > time);
        Assert.Contains("label: PAUSE", Game.Do("press Escape", "wait 1"));
        time = Time.time;
        Game.Do("wait 10");
        Assert.Equal(time, Time.time);
        var screen = Game.Do("click TO HANGAR", "wait 1");
        Assert.Contains("BATTLE", screen);
        Assert.Equal(1, Time.timeScale);
    }
}
