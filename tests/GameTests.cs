using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's level and drives it through the stand-in's frame loop.
public class GameTests
{
    static string Score => GameManager.uim.scoreDisplayer.text;

    // Loads the level and clicks past the start panel.
    static void Begin()
    {
        Program.Setup();
        Program.Play(1, false, 960, 540);
        Program.Play(1, true, 960, 540);
    }

    // Plays as a player would: holds the button at the first ball while it is below y = 0.
    static void Fly(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Transform ball = Object.FindObjectsOfType<FireBall>()[0].transform;
            Vector3 p = Camera.main.WorldToScreenPoint(ball.position);
            Program.Play(1, ball.position.y < 0, p.x, p.y);
        }
    }

    [Fact]
    public void RunWaitsFrozenForTheFirstClick()
    {
        Program.Setup();
        Program.Play(1, false, 960, 540);
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameManager.uim.startPanel.gameObject.activeSelf);
        Assert.Equal("GOT:1\nNOW:1", Score);

        Program.Play(1, true, 960, 540);
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameManager.uim.startPanel.gameObject.activeSelf);
    }

    [Fact]
    public void CollectedFlameLeavesNoEffectForTheNextTorch()
    {
        Begin();
        while (Camera.main.transform.position.x < 12.5f) Fly(1);
        Assert.StartsWith("GOT:2", Score);
        Assert.Equal(2, Object.FindObjectsOfType<WildFire>().Length);
        Assert.Empty(WildFire.pool);
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), go => go.name == "VFX_Follow");
    }

    [Fact]
    public void SettersChangeOnlyTheirOwnComponent()
    {
        Vector3 v = new Vector3(1, 2, 3);
        v.SetX(4);
        Assert.Equal(new Vector3(4, 2, 3), v);
        v.SetY(5);
        Assert.Equal(new Vector3(4, 5, 3), v);
        v.SetZ(6);
        Assert.Equal(new Vector3(4, 5, 6), v);
        Vector2 w = new Vector2(1, 2);
        w.SetX(3);
        Assert.Equal(new Vector2(3, 2), w);
        w.SetY(4);
        Assert.Equal(new Vector2(3, 4), w);
    }
}
