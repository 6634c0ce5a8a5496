using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void RunWaitsFrozenForTheFirstClick()
    {
        Program.Setup();
        Program.Play(1, false, 960, 540);
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameManager.uim.startPanel.gameObject.activeSelf);
        Assert.Equal("GOT:1\nNOW:1", GameManager.uim.scoreDisplayer.text);

        Program.Play(1, true, 960, 540);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.uim.startPanel.gameObject.activeSelf);
    }
}
