using UnityEngine;
using Xunit;

public class HangarTests
{
    // The selected tank is loaded and named with the money and its stats; the arrows step
    // through the tanks and the choice is kept per campaign.
    [Fact]
    public void HangarShowsTheSelectedTank()
    {
        // The USSR is opened so that its separate money and tank choice can be checked.
        var screen = Game.Hangar(("reichUSD", 1234567), ("ussrUnlock", 1), ("reich22", 3));
        Assert.Contains("label: Leichtraktor ", screen);
        Assert.Contains("label: $1,234,567 ", screen);
        Assert.Contains("label: 30 (", screen);
        Assert.Contains("label: 20 (", screen);
        Assert.Contains("label: 90 (", screen);
        Assert.Equal("Leichtraktor(Clone)", GameObject.FindWithTag("tank").name);
        screen = Game.Do("click arrowRightTex", "wait 1");
        Assert.Contains("label: Pz.35(t) ", screen);
        // 52 is the second tank's stat with reich22 at 3.
        Assert.Contains("label: 52 (", screen);
        Assert.Equal("Pz.35(t)(Clone)", GameObject.FindWithTag("tank").name);
        Assert.Equal(1, Game.Count(screen, "arrowLeftTex"));
        screen = Game.Do("click BACK", "wait 1", "click BACK", "wait 1", "click ussrTex", "click 1", "wait 1");
        Assert.Contains("label: MS-1 ", screen);
        // Each campaign has its own money, so the USSR shows $0.
        Assert.Contains("label: $0 ", screen);
        screen = Game.Do("click BACK", "wait 1", "click BACK", "wait 1", "click thirdReichTex", "click 1", "wait 1");
        // Back in Germany, the second tank is still the one chosen.
        Assert.Contains("label: Pz.35(t) ", screen);
    }

    // A price button buys the next level (up to 3) and takes the money; short of money,
    // NOT ENOUGH MONEY and the alert sound; OK closes the panel.
    [Fact]
    public void UpgradeBuysLevelsUpToThree()
    {
        // With reich11 at 2, the next level costs $500, leaving $50 of the 550.
        Game.Hangar(("reichUSD", 550), ("reich11", 2));
        var screen = Game.Do("click UPGRADE", "wait 1");
        Assert.Contains("button 3: $500 ", screen);
        screen = Game.Do("click $500", "wait 1");
        Assert.Contains("label: $50 ", screen);
        // Damage rises to 57 at level 3, and that price button goes.
        Assert.Contains("label: 57 (", screen);
        Assert.Equal(3, Game.Count(screen, "fullStarTex"));
        Assert.DoesNotContain("$500", screen);
        // The $50 price buys a level of another upgrade with the last of the money.
        screen = Game.Do("click $50", "wait 1");
        Assert.Contains("label: $0 ", screen);
        Assert.Equal(4, Game.Count(screen, "fullStarTex"));
        screen = Game.Do("click $50");
        Assert.Contains("label: NOT ENOUGH MONEY", screen);
        Assert.Contains("sound: allertAudio", screen);
        // The refused buy leaves reich13 at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("reich13"));
        screen = Game.Do("click OK", "wait 1");
        Assert.Contains("UPGRADE", screen);
        Assert.DoesNotContain("button 2: OK", screen);
    }

    // A locked tank shows its lock; once the tank before it has all upgrades at 3, its price button buys it.
    [Fact]
    public void BuyTheNextTank()
    {
        // All three upgrades of the first tank at 3 let the second tank be bought: $1,600 of 2000
        // leaves $400.
        Game.Hangar(("reichUSD", 2000), ("reich11", 3), ("reich12", 3), ("reich13", 3));
        var screen = Game.Do("click arrowRightTex", "wait 1");
        Assert.Contains("texture: lockCampTex", screen);
        Assert.DoesNotContain("BATTLE", screen);
        screen = Game.Do("click $1,600", "wait 1");
        Assert.Contains("BATTLE", screen);
        Assert.Contains("label: $400 ", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("reichTankUnlock"));
        screen = Game.Do("click arrowRightTex", "wait 1");
        Assert.Contains("texture: lockCampTex", screen);
        // The third tank stays locked with no price while the second tank's upgrades are not at 3.
        Assert.DoesNotContain("$4,800", screen);
    }

    // Money, upgrades and the tank choice survive a restart of the program.
    [Fact]
    public void ProgressSurvivesARestart()
    {
        Game.Prefs(("reichUSD", 100));
        // Two runs of the program: the first buys one $50 level and picks the second tank, and the
        // second starts from the saved file.
        Game.Run("click PLAY\nclick thirdReichTex\nclick 1\nclick UPGRADE\nclick $50\nclick OK\nclick arrowRightTex\nquit\n");
        var screen = Game.Run("click PLAY\nclick thirdReichTex\nclick 1\nclick arrowLeftTex\nwait 1\n");
        Assert.Contains("label: Pz.35(t) ", screen);
        Assert.Contains("label: $50 ", screen);
        // One bought level lifts the first tank's damage from 30 to 39.
        Assert.Contains("label: 39 (", screen);
    }
}
