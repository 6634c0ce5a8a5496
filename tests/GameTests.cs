/*
 * Drives the level that Program builds through the frame loop, one Host frame per Play step. Each
 * test checks the game through what is active: the score text, the time scale, the panels, the
 * balls, flames and obstacles found, and the pools. Every test starts with Program.Setup, whose
 * first frame reloads the scene and so clears the objects and coroutines of the previous test.
 * Static state outside the scene, such as the Input flags and Time, is shared, which is why
 * parallel runs are turned off. Cursor positions are screen pixels, with 960,540 at the centre of
 * the view.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's level and drives it through the stand-in's frame loop.
public class GameTests
{
    /// <summary>
    /// The score reads GOT:n, a newline, then NOW:n, as the assertions spell it.
    /// </summary>
    static string Score => GameManager.uim.scoreDisplayer.text;

    // Loads the level and clicks past the start panel.
    static void Begin()
    {
        Program.Setup();
        // The first frame loads the scene with the button up, so the next frame's hold counts as a
        // press even if the previous test ended holding.
        Program.Play(1, false, 960, 540);
        Program.Play(1, true, 960, 540);
    }

    // Plays as a player would: holds the button at the first ball while it is below y = 0.
    static void Fly(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // The first active ball in Host's object list; with no ball left, the index throws.
            Transform ball = Object.FindObjectsOfType<FireBall>()[0].transform;
            Vector3 p = Camera.main.WorldToScreenPoint(ball.position);
            // Holding right on the ball while it is low lifts it, and letting go while it is high
            // lets it fall, so it bobs around y = 0.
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
    public void HoldingLiftsBallsInReachAndSpeedsAreClamped()
    {
        Begin();
        Rigidbody2D body = Object.FindObjectsOfType<FireBall>()[0].GetComponent<Rigidbody2D>();
        // 9.81 * 0.02 = 0.1962, the speed that one fixed step of gravity removes.
        const float gravityStep = 9.81f * 0.02f;
        // The cursor is far above the ball, but only the horizontal distance counts.
        Program.Play(2, true, 960, 1000);
        Assert.Equal(6 - gravityStep, body.velocity.y, 3);
        // 2.1 units to the right is out of reach.
        Program.Play(1, false, 1170, 540);
        body.velocity = new Vector2(0, 0);
        // With the speed zeroed and the cursor out of reach, the hold leaves only gravity: 0 -
        // 0.1962.
        Program.Play(1, true, 1170, 540);
        Assert.Equal(-gravityStep, body.velocity.y, 3);
        body.velocity = new Vector2(0, 9);
        // An upward 9 comes back as 6 - 0.1962 with the button up, so the cap holds whatever the
        // input, and x is set to 3 in the same frame.
        Program.Play(1, false, 1170, 540);
        Assert.Equal(3, body.velocity.x);
        Assert.Equal(6 - gravityStep, body.velocity.y, 3);
        body.velocity = new Vector2(0, -8);
        // Downward, -8 ends at the cap of -6 less one gravity step.
        Program.Play(1, false, 1170, 540);
        Assert.Equal(-6 - gravityStep, body.velocity.y, 3);
    }

    [Fact]
    public void ViewScrollsAndTurnsAtTheTurnMark()
    {
        Begin();
        Rigidbody2D view = Object.FindObjectsOfType<BackGround>()[0].GetComponent<Rigidbody2D>();
        // 3 units a second is 0.06 units a frame at 0.02 s.
        Assert.Equal(new Vector2(3, 0), view.velocity);
        // The view's box (half width 9.6) meets the mark's (half width 0.5) once the view's x
        // passes 30 - 10.1 = 19.9. That is about frame 332, and 340 frames go past it.
        Fly(340);
        Assert.Equal(new Vector2(3, 0.5f), view.velocity);
    }

    [Fact]
    public void TorchLightsItsFlamesOnceAndGoesWhenItLeaves()
    {
        Begin();
        Torch torch = Object.FindObjectsOfType<Torch>()[0];
        // The torch's 0.2 radius meets the view box once the camera passes 12 - 9.6 - 0.2 = 2.2,
        // about frame 37, so 50 frames include it.
        Fly(50);
        Assert.Single(Object.FindObjectsOfType<WildFire>());
        Fly(40);
        Assert.Single(Object.FindObjectsOfType<WildFire>());
        // -20 is well outside the view, whose left edge lies 9.6 left of a camera near x = 5.
        torch.transform.position = new Vector3(-20, 0);
        Program.Play(1, false, 960, 540);
        Assert.DoesNotContain(torch, Object.FindObjectsOfType<Torch>());
    }

    [Fact]
    public void FlameJoinsABallAndIsReusedByTheNextTorch()
    {
        Begin();
        bool effect = false;
        // VFX_Follow is looked for on every frame, since the end of the test expects it to be gone
        // again.
        for (int i = 0; i < 300 && !Score.StartsWith("GOT:2"); i++)
        {
            Fly(1);
            effect |= Object.FindObjectsOfType<GameObject>().Any(go => go.name == "VFX_Follow");
        }
        Assert.True(effect);
        Assert.Equal("GOT:2\nNOW:2", Score);
        Assert.Single(WildFire.pool);
        // The second torch lights two working flames, the pooled one among them.
        while (Camera.main.transform.position.x < 12.5f) Fly(1);
        Assert.Equal(2, Object.FindObjectsOfType<WildFire>().Length);
        Assert.Empty(WildFire.pool);
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), go => go.name == "VFX_Follow");
    }

    [Fact]
    public void FlameBehindTheWallWaitsAndFlameLeftBehindIsPooled()
    {
        Begin();
        Vector3 ball = Object.FindObjectsOfType<FireBall>()[0].transform.position;
        Wall wall = Object.FindObjectsOfType<Wall>()[0];
        // The wall goes 1 unit left of the ball and the flame 2, so the line between the flame and
        // the ball runs through the wall.
        wall.transform.position = ball + new Vector3(-1, 0);
        WildFire.Instantiate(ball + new Vector3(-2, 0));
        Collider2D sight = Object.FindObjectsOfType<WildFire>()[0].GetComponent<Collider2D>();
        Program.Play(2, false, 960, 540);
        Assert.True(sight.enabled);
        // Off layer 10 the wall no longer blocks, so the sight depends on its layer and not on its
        // tag.
        wall.gameObject.layer = 0;
        Program.Play(1, false, 960, 540);
        Assert.False(sight.enabled);

        // A flame's 0.5 radius meets the view box only within 10.1 of the camera, so at 11 it
        // starts outside.
        WildFire.Instantiate(new Vector3(Camera.main.transform.position.x - 11, 0));
        Program.Play(1, false, 960, 540);
        Assert.Single(WildFire.pool);
        // The pooled flame is kept deactivated rather than destroyed.
        Assert.False(WildFire.pool.Peek().activeSelf);
    }

    [Fact]
    public void LostBallsArePooledAndTheLastOneEndsTheRun()
    {
        Begin();
        FireBall.Instantiate(new Vector3(3, 0));
        FireBall.Instantiate(new Vector3(-3, 0));
        Program.Play(1, false, 960, 540);
        // balls[1] and balls[2] are taken to be the two just made, following Host's object order.
        FireBall[] balls = Object.FindObjectsOfType<FireBall>();
        // y = 8 is out of view: a ball's circle meets the view box only while |y| < 5.4 + 0.3 =
        // 5.7.
        balls[1].transform.position = new Vector3(3, 8);
        // The wall, a barrier, is put on the third ball so that the next step brings a collision.
        Object.FindObjectsOfType<Wall>()[0].transform.position = balls[2].transform.position;
        Program.Play(1, false, 960, 540);
        Assert.Equal("GOT:3\nNOW:1", Score);
        Assert.Equal(2, FireBall.pool.Count);
        Assert.Equal(1, Time.timeScale);
        // Destroying a ball that is already pooled changes neither the live count nor the pool.
        FireBall.Destroy(balls[1].gameObject);
        Assert.Equal(1, FireBall.count);
        Assert.Equal(2, FireBall.pool.Count);

        // With the button up, the last ball is left to gravity until it drops out of the view.
        Program.Play(80, false, 960, 540);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameManager.uim.gamePanel.gameObject.activeSelf);
        Assert.True(GameManager.uim.overPanel.gameObject.activeSelf);
        // A press and then a release on the over panel restart the level.
        Program.Play(1, true, 960, 540);
        Program.Play(1, false, 960, 540);
        Assert.Equal("GOT:1\nNOW:1", Score);
        Assert.True(GameManager.uim.startPanel.gameObject.activeSelf);
    }

    [Fact]
    public void BallPassingTheGoalFinishesTheLevel()
    {
        Begin();
        // At 3 units a second, a ball near x = 0 needs about 553 frames to reach 33.2, where it
        // meets the goal, so 700 frames leave room.
        for (int i = 0; i < 700 && Time.timeScale > 0; i++) Fly(1);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameManager.uim.gamePanel.gameObject.activeSelf);
        Assert.True(GameManager.uim.finishPanel.gameObject.activeSelf);
        Program.Play(1, true, 960, 540);
        Program.Play(1, false, 960, 540);
        Assert.False(GameManager.uim.finishPanel.gameObject.activeSelf);
        Assert.True(GameManager.uim.startPanel.gameObject.activeSelf);
    }

    [Fact]
    public void ObstaclesMoveOnlyInTheViewAndGoWhenTheyLeave()
    {
        Begin();
        Transform rotation = Object.FindObjectsOfType<Rotation>()[0].transform;
        Transform swing = Object.FindObjectsOfType<Swing>()[0].transform;
        Transform wall = Object.FindObjectsOfType<Wall>()[0].transform;
        // At x = 26 the obstacles lie outside the view's box, so 5 frames leave the rotation at 0.
        Program.Play(5, false, 960, 540);
        Assert.Equal(0, rotation.rotation.eulerAngles.z);
        rotation.position = new Vector3(5, 4.5f);
        swing.position = new Vector3(5, -4.5f);
        wall.position = new Vector3(-5, 0);
        Program.Play(1, false, 960, 540);
        // The angle is read after one frame in the view, so the first frame's turn is left out of
        // the comparison.
        float turned = rotation.rotation.eulerAngles.z;
        float widest = 0;
        for (int i = 0; i < 50; i++)
        {
            Program.Play(1, false, 960, 540);
            float z = swing.rotation.eulerAngles.z;
            // eulerAngles runs from 0 to 360; values above 180 are made negative so that a swing
            // either way counts by its size.
            widest = System.Math.Max(widest, System.Math.Abs(z > 180 ? z - 360 : z));
        }
        // 50 frames at 2 degrees a frame add 100.
        Assert.Equal(turned + 100, rotation.rotation.eulerAngles.z, 2);
        Assert.InRange(widest, 25, 30.01f);

        // At -20 each obstacle is outside the view and is gone after a single frame.
        rotation.position = swing.position = wall.position = new Vector3(-20, 0);
        Program.Play(1, false, 960, 540);
        Assert.Empty(Object.FindObjectsOfType<Rotation>());
        Assert.Empty(Object.FindObjectsOfType<Swing>());
        Assert.Empty(Object.FindObjectsOfType<Wall>());
    }

    [Fact]
    public void SettersChangeOnlyTheirOwnComponent()
    {
        Vector3 v = new Vector3(1, 2, 3);
        // v changes only if these extension methods take the vector by reference; a change to a
        // copy would be lost.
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
