using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    // The game starts on the main menu; Constants fills the 14 tanks' stats.
    [Fact]
    public void StartsOnTheMainMenu()
    {
        var screen = Game.Start();
        Assert.Contains("button 1: PLAY", screen);
        Assert.Contains("button 2: EXIT", screen);
        Assert.Contains("button 3: Reset all", screen);
        // Each stat grows by a fixed step per upgrade: hull by 27 from 90, gun by 9 from 30.
        Assert.Equal(new[] { 90, 117, 144, 171 }, Constants.reichTanks[0].hull);
        Assert.Equal(new[] { 30, 39, 48, 57 }, Constants.ussrTanks[0].gun);
        Assert.Equal(120000, Constants.ussrTanks[6].price);
    }

    // EXIT ends the program, and so does Escape on the main menu.
    [Fact]
    public void ExitAndEscapeEndTheProgram()
    {
        Game.Prefs();
        // If EXIT ended the program, the later PLAY click never reaches campaign select.
        Assert.DoesNotContain("SELECT CAMPAIGHN", Game.Run("click EXIT\nclick PLAY\n"));
        Assert.DoesNotContain("SELECT CAMPAIGHN", Game.Run("press Escape\nclick PLAY\n"));
    }

    // Reset all puts the saved progress back to its defaults.
    [Fact]
    public void ResetAllRestoresDefaults()
    {
        Game.Start(("reichUSD", 500), ("reichL", 5), ("reichTankUnlock", 3), ("reichSelectTank", 2), ("ussrUnlock", 1), ("reich11", 2));
        Game.Do("click Reset all");
        Player.Start();
        Assert.Equal(1, PlayerPrefs.GetInt("reichUnlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("ussrUnlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("reichL"));
        Assert.Equal(1, PlayerPrefs.GetInt("reichTankUnlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("reichSelectTank"));
        Assert.Equal(0, PlayerPrefs.GetInt("reichUSD"));
        Assert.Equal(0, PlayerPrefs.GetInt("reich11"));
    }

    // Germany opens level select, USSR stays locked; BACK and Escape go back one screen.
    [Fact]
    public void CampaignSelect()
    {
        Game.Start();
        var screen = Game.Do("click PLAY", "wait 1");
        Assert.Contains("texture: lockCampTex", screen);
        // USSR is locked on a fresh start, so clicking it keeps campaign select open.
        screen = Game.Do("click ussrTex", "wait 1");
        Assert.Contains("SELECT CAMPAIGHN", screen);
        Assert.DoesNotContain("SELECT LEVEL", screen);
        Assert.Contains("SELECT LEVEL", Game.Do("click thirdReichTex", "wait 1"));
        Assert.DoesNotContain("SELECT LEVEL", Game.Do("click BACK", "wait 1"));
        Assert.Contains("SELECT LEVEL", Game.Do("click thirdReichTex", "wait 1"));
        Assert.Contains("SELECT CAMPAIGHN", Game.Do("press Escape", "wait 1"));
        // The second Escape leaves campaign select for the main menu.
        screen = Game.Do("press Escape", "wait 1");
        Assert.Contains("button 1: PLAY", screen);
        Assert.DoesNotContain("SELECT", screen);
    }

    // 15 level buttons, those not reached locked; a reached one opens the hangar.
    [Fact]
    public void LevelSelect()
    {
        Game.Start(("reichL", 3));
        var screen = Game.Do("click PLAY", "click thirdReichTex", "wait 1");
        Assert.Contains("button 3: 3 ", screen);
        // With reichL at 3, levels 1 to 3 are open, leaving 15 - 3 = 12 locked buttons.
        Assert.Equal(12, Game.Count(screen, "lockCeilTex"));
        // A locked button does nothing, so the screen stays on level select.
        Assert.Contains("SELECT LEVEL", Game.Do("click lockCeilTex", "wait 1"));
        Assert.Contains("BATTLE", Game.Do("click 3", "wait 1"));
    }

    // Constants sets the GUI scale from the screen's aspect ratio, one branch per band.
    [Theory]
    [InlineData(2560, 1080, 1080f / 972)]
    [InlineData(1920, 1080, 1f)]
    [InlineData(1024, 768, 768f / 1404)]
    [InlineData(1000, 1000, 1000f / 1728)]
    public void ScaleFollowsAspectRatio(int width, int height, float koef)
    {
        Game.Prefs();
        var screen = Player.Start("-screen-width", width.ToString(), "-screen-height", height.ToString());
        // Compared to five decimal places, so float rounding passes.
        Assert.Equal(koef, Constants.screenKoef, 5);
        // Expects the PLAY button centred and scaled by koef; at 1920x1080 it is 128 wide with x =
        // (1920 - 128) / 2 = 896.00.
        Assert.Contains($"button 1: PLAY (x:{(width - 128 * koef) / 2:F2}, y:{height * 0.6018519f:F2}, width:{128 * koef:F2}", screen);
    }
}
