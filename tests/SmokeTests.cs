using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void PlaceAGroup()
    {
        LaunchPastTutorial();
        Run("click PlayButton");
        GameObject first = Grid.nextHexGroup;
        Run("drag 1.925 -1.59 1.925 2");
        Run("wait 2");
        Assert.NotEqual(first, Grid.nextHexGroup);
        Assert.False(Grid.IsHexGridEmpty());
    }
}
