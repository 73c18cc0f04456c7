using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConstantsTests
{
    // Job 19: Constants sets the GUI scale from the screen's aspect ratio, one branch per band.
    [Theory]
    [InlineData(2560, 1080, 1080f / 972)]
    [InlineData(1920, 1080, 1f)]
    [InlineData(1024, 768, 768f / 1404)]
    [InlineData(1000, 1000, 1000f / 1728)]
    public void ScaleFollowsAspectRatio(int width, int height, float koef)
    {
        Screen.SetResolution(width, height, true);
        Host.Clear();
        new GameObject("Constants").AddComponent<Constants>();
        Host.Frame();
        Assert.Equal(koef, Constants.screenKoef, 5);
        Assert.Equal(90, Constants.reichTanks[0].hull[0]);
        Assert.Equal(new[] { 30, 39, 48, 57 }, Constants.ussrTanks[0].gun);
    }
}
