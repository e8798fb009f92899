using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartShowsTheTitleScreenAfterLoading()
    {
        Program.RunFrames(2);
        Assert.True(Screen.Shown("LoginUI/Grid/new"));
        Assert.Null(Screen.Find("LoadingUI"));
        Assert.True(Screen.Shown("Tip/PopWordUI"));
    }
}
