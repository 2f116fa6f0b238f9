/*
 * Plays short scripted sessions through Play.Load and Play.Frame, the same entry points the
 * console host uses, and then checks the objects' state. Each test starts with Load, which clears
 * the engine's static state, so no test depends on another having run. Frame strings use the
 * host's token forms, and the fixed 0.1 second frame time makes velocities and frame counts exact.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Looks the object up by name, so it throws if no object of that name exists in the current
    /// scene.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Wait(int frames)
    {
        for (int i = 0; i < frames; i++) Play.Frame("");
    }

    /// <summary>
    /// Compares both coordinates to two decimal places.
    /// </summary>
    static void At(float x, float y, Vector3 v)
    {
        Assert.Equal(x, v.x, 2);
        Assert.Equal(y, v.y, 2);
    }

    [Fact]
    public void BothPlayersWalkFromOneKeyboard()
    {
        Play.Load("Main");
        // The expected -10 and 5 from axes -1 and 0.5 mean a speed of ten units per axis unit;
        // Player1 moving left shows as a scale x of -1.
        Play.Frame("Horizontal=-1 Horizontal2=0.5");
        Play.Frame("Horizontal=-1 Horizontal2=0.5");
        Assert.Equal(-10, Get<Rigidbody2D>("Player1").velocity.x, 1);
        Assert.Equal(5, Get<Rigidbody2D>("Player2").velocity.x, 1);
        Assert.Equal(-1, GameObject.Find("Player1").transform.localScale.x);
        Assert.True(Get<Animator>("Player1").GetBool("Walking"));
        Assert.True(Get<Animator>("Player2").GetBool("Walking"));
    }

    [Fact]
    public void BothPlayersJumpOncePerPress()
    {
        Play.Load("Main");
        // Freezing Y keeps the players at ground height through the jump, since the stub has no
        // gravity to bring them back down.
        Get<Rigidbody2D>("Player1").constraints = RigidbodyConstraints2D.FreezePositionY;
        Get<Rigidbody2D>("Player2").constraints = RigidbodyConstraints2D.FreezePositionY;
        Play.Frame("Jump Jump2");
        Assert.Equal(20, Get<Rigidbody2D>("Player1").velocity.y, 1);
        Assert.True(Get<Animator>("Player1").GetBool("Jumping"));
        Assert.True(Get<Animator>("Player2").GetBool("Jumping"));
        // Jump still held is not a new press, so there is no second impulse: velocity stays 20
        // with no gravity to reduce it, and Jumping turns off.
        Play.Frame("Jump Jump2");
        Assert.Equal(20, Get<Rigidbody2D>("Player1").velocity.y, 1);
        Assert.Equal(20, Get<Rigidbody2D>("Player2").velocity.y, 1);
        Assert.False(Get<Animator>("Player2").GetBool("Jumping"));
    }

    [Fact]
    public void MagnetPullsPlayersToItsMidpointUntilSwitchedOff()
    {
        Play.Load("Main");
        Play.Frame("");
        // This is the midpoint of the players at (0, 0.5) and (2, 0.5).
        At(1, 0.5f, GameObject.Find("Magnet").transform.position);
        Assert.Equal(0.01, Get<Rigidbody2D>("Player1").velocity.x, 4);
        Assert.Equal(-0.01, Get<Rigidbody2D>("Player2").velocity.x, 4);
        Play.Frame("OffSwitch");
        var velocity = Get<Rigidbody2D>("Player1").velocity;
        // This frame releases OffSwitch, so the later OffSwitch counts as a new press; meanwhile
        // the magnet sits at the midpoint of (0, 0.5) and (4, 2.5), which is (2, 1.5), while
        // switched off.
        Play.Frame("Player2@4,2.5");
        At(2, 1.5f, GameObject.Find("Magnet").transform.position);
        Assert.Equal(velocity, Get<Rigidbody2D>("Player1").velocity);
        Assert.False(Get<SpriteRenderer>("Magnet").enabled);
        Play.Frame("OffSwitch");
        Assert.True(Get<SpriteRenderer>("Magnet").enabled);
        Assert.True(Get<Magnetism>("Magnet").isMagnetOn);
    }

    [Fact]
    public void RopeAndItsColliderFollowThePlayers()
    {
        Play.Load("Main");
        // With Player2 at (2, 2.5), the players are offset by (2, 2): the rope's centre is (1,
        // 1.5), its length is sqrt(8) ≈ 2.83, and -135 degrees is the direction of (-2, -2).
        Play.Frame("Player2@2,2.5");
        var line = Get<LineRenderer>("Rope");
        At(0, 0.5f, line.GetPosition(0));
        At(2, 2.5f, line.GetPosition(1));
        var rope = Get<BoxCollider2D>("Rope");
        At(1, 1.5f, rope.transform.position);
        At(2.83f, 0.3f, rope.size);
        Assert.Equal(-135, rope.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void PlatformDropsAfterAPlayerTouchesItAndComesBack()
    {
        Play.Load("Main");
        // Player1 at (4, 0.5) spans y 0 to 1 and meets the platform's top at y 0; the stub counts
        // touching edges as overlap.
        Play.Frame("Player1@4,0.5");
        Wait(8);
        var body = Get<Rigidbody2D>("Platform");
        var collider = Get<Collider2D>("Platform");
        Assert.True(collider.enabled);
        // The platform is still in place nine frames after the touch and has dropped by the tenth.
        Play.Frame("Player1@-2,0.5");
        Assert.Equal(RigidbodyConstraints2D.None, body.constraints);
        Assert.False(collider.enabled);
        // Moved well below its start, the platform is back at (4, -0.5), frozen and solid again
        // after ten more frames, and it stays so while no player touches it.
        Play.Frame("Platform@4,-3");
        Wait(10);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY, body.constraints);
        Assert.True(collider.enabled);
        At(4, -0.5f, body.transform.position);
        Wait(12);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void BallInTheGoalWins()
    {
        Play.Load("Main");
        // The ball overlapping the goal trigger changes the scene within this same Frame call.
        Play.Frame("Ball@8,1");
        Assert.Equal("GameWin", Play.scene);
    }

    [Fact]
    public void MenuButtonsMoveBetweenScenesAndQuitEndsTheGame()
    {
        Play.Load("GameStart");
        Play.Frame("Menu.StartGame");
        Assert.Equal("Main", Play.scene);
        // Quit as a held button ends the game from Main here and from GameWin below, and Menu.Quit
        // does so from the menu.
        Play.Frame("Quit");
        Assert.True(Application.quitRequested);
        Play.Load("GameStart");
        Play.Frame("Menu.Credits");
        Assert.Equal("Credits", Play.scene);
        Play.Frame("Menu.MainMenu");
        Assert.Equal("GameStart", Play.scene);
        Play.Frame("Menu.Quit");
        Assert.True(Application.quitRequested);
        Play.Load("GameWin");
        Play.Frame("Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AirbornePlayersGetNoSteeringAndNoJump()
    {
        Play.Load("Main");
        // At y 3 neither player stands on anything, so steering, jumping and the Jumping flag all
        // stay off, even on the first frame.
        Play.Frame("Player1@0,3 Player2@2,3 Horizontal=1 Horizontal2=1 Jump Jump2");
        Assert.Equal(0, Get<Rigidbody2D>("Player1").velocity.x, 1);
        Assert.Equal(0, Get<Rigidbody2D>("Player2").velocity.y, 1);
        Assert.False(Get<Animator>("Player1").GetBool("Jumping"));
    }

    [Fact]
    public void IdleGroundedPlayerStopsWalkingAndFacesRight()
    {
        Play.Load("Main");
        // One frame of walking left, then an empty frame, after which the player faces right again
        // and has stopped walking.
        Play.Frame("Horizontal=-1");
        Play.Frame("");
        Assert.Equal(1, GameObject.Find("Player1").transform.localScale.x);
        Assert.False(Get<Animator>("Player1").GetBool("Walking"));
    }

    [Fact]
    public void OnlyTheBallWinsAndOnlyAPlayerDropsThePlatform()
    {
        Play.Load("Main");
        // Player1 stands in the goal and the ball rests on the platform for 13 frames, longer than
        // the ten a player needs to drop it.
        Play.Frame("Player1@8,1 Ball@4,0.5");
        Wait(12);
        Assert.Equal("Main", Play.scene);
        Assert.True(Get<Collider2D>("Platform").enabled);
    }
}
