using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in keeps static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example as a user would, types its commands and reads what the scripts did.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a new temporary file and starts
    /// with its own stored scores.
    /// </summary>
    private readonly string m_prefs = Path.GetTempFileName();

    /// <summary>
    /// Time.timeScale is static and tests change it (Job08 sets 6, and a hit sets it to 0), so it
    /// is reset before every test.
    /// </summary>
    public JobTests()
    {
        Time.timeScale = 1f;
        Restart();
    }

    // A new run of the example: the last run's scene is left first, so that it stores nothing more.
    private void Restart()
    {
        // Prefs are loaded between the two starts so the second Start sees them; Job01 expects a
        // stored best to appear on the title after Game.Start.
        Run(Game.Start);
        PlayerPrefs.Load(m_prefs);
        Run(Game.Start);
    }

    /// <summary>
    /// Returns everything printed while the action ran. The finally block puts the real console
    /// back even when the action throws, so a failing test does not leave later tests writing into
    /// a dead StringWriter.
    /// </summary>
    private static string Run(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Each line goes to Game.Do in order, and the output of all of them comes back as one string,
    /// so a sound from any line can be found with Contains.
    /// </summary>
    private static string Type(params string[] lines)
    {
        return Run(() => { foreach (string line in lines) Game.Do(line); });
    }

    private static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Only the "\r\n" pair is removed, so multi-line texts compare as one line; a lone "\n" stays.
    /// </summary>
    private static string Shown(string name)
    {
        return Get<Text>(name).text.Replace("\r\n", "");
    }

    /// <summary>
    /// GameObject.Find only matches active objects, so this is false both for an inactive object
    /// and for one that does not exist.
    /// </summary>
    private static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    // The break pieces, or those still within 3 of the object of that name.
    private static int Pieces(string near = null)
    {
        // The distance is measured from the first active object with that name and must be
        // strictly below 3: a piece 2.5 away counts, and one exactly 3.0 away does not.
        return Host.Objects().FindAll(o => o.GetComponent<BreakPiece>() != null
            && (near == null || (o.transform.position - GameObject.Find(near).transform.position).magnitude < 3f)).Count;
    }

    /// <summary>
    /// This is zero when the camera sits at the place Job09 expects it to settle, and nonzero while
    /// it is displaced by a shake.
    /// </summary>
    private static Vector3 CameraOffset()
    {
        return Camera.main.transform.position - new Vector3(0f, 30f, -20f);
    }

    /// <summary>
    /// The click at (400, 300) loads scene01 (Job03), and X starts the run (Job14 presses it while
    /// PressX is shown).
    /// </summary>
    private static string Play()
    {
        return Type("mouse 400 300", "click", "press X");
    }

    [Fact]
    public void Job01_TitleShowsTheBestStoredScore()
    {
        // The new prefs file holds no "highscore", so the title shows the default of 0.
        Assert.Equal("$0", Shown("HighScore"));
        PlayerPrefs.SetInt("highscore", 1234);
        Run(Game.Start);
        Assert.Equal("$1234", Shown("HighScore"));
    }

    [Fact]
    public void Job02_PointingAtAButtonShrinksItsGraphicsUntilThePointerLeaves()
    {
        MainMenu menu = Get<MainMenu>("Menu");
        Type("mouse 400 300");
        Assert.Equal(2f, menu.startButtonGraphics.transform.localScale.x);
        Type("mouse 400 200");
        Assert.Equal(2.41f, menu.startButtonGraphics.transform.localScale.x);
        Assert.Equal(1.74f, menu.creditsButtonGraphics2.transform.localScale.x);
        Type("mouse 400 500");
        Assert.Equal(2.08f, menu.creditsButtonGraphics.transform.localScale.x);
        Assert.Equal(2.18f, menu.creditsButtonGraphics2.transform.localScale.x);
    }

    [Fact]
    public void Job03_ClickingNewGameLoadsTheGame()
    {
        Type("mouse 400 300", "click");
        Assert.Equal("scene01", Host.scene);
    }

    [Fact]
    public void Job04_CreditsHideTheMenuAndBlockNewGameUntilEscape()
    {
        // (400, 200) opens the credits. While they are shown, a click at the New Game position
        // must leave the scene as "title".
        Type("mouse 400 200", "click");
        Assert.True(Active("CreditCanvas"));
        Assert.False(Active("MenuCanvas") || Active("TitleScreen") || Active("S") || Active("C"));
        Type("mouse 400 300", "click");
        Assert.Equal("title", Host.scene);
        Type("press Escape");
        Assert.True(Active("MenuCanvas") && Active("TitleScreen") && Active("S") && Active("C"));
        Assert.False(Active("CreditCanvas"));
        Type("mouse 400 300", "click");
        Assert.Equal("scene01", Host.scene);
    }

    [Fact]
    public void Job05_PlaySelectSoundPlaysTheSelectClip()
    {
        // A "send" line names an object and a method; the method's sound lands in the captured
        // output.
        Assert.Contains("sound: select", Type("send Menu PlaySelectSound"));
    }

    [Fact]
    public void Job06_NothingDrivesBeforeTheStartPress()
    {
        // W is held before any start press, so the car stays at the origin and the wrecking ball
        // stays kinematic.
        Type("mouse 400 300", "click", "hold W 0.5");
        Assert.Equal(Vector3.zero, GameObject.Find("Player").transform.position);
        Assert.True(Get<Rigidbody>("wreckingball").isKinematic);
        Assert.True(Active("PressX"));
        string output = Type("press button0");
        Assert.Contains("sound: music", output);
        Assert.Contains("sound: start", output);
        Assert.True(Get<AudioSource>("Canvas").isPlaying);
        Assert.False(Get<Rigidbody>("wreckingball").isKinematic);
        Assert.True(Active("StartText") && !Active("PressX"));
        Type("hold 0.8");
        Assert.False(Active("StartText"));
        Assert.True(Get<Score>("Canvas").fontMaterial.color.a < 0.05f);
        Assert.Equal("Time: 59.2", Shown("TimeText"));
    }

    [Fact]
    public void Job07_TheCarDrivesTowardItsTargetAndTurns()
    {
        Play();
        string output = Type("hold W 1");
        Transform car = GameObject.Find("Player").transform;
        Assert.Contains("sound: engine", output);
        Assert.True(Get<ParticleSystem>("Exhaust").isPlaying);
        // Straight driving moves along +z only; x may drift by float error up to 1e-4.
        Assert.True(car.position.z > 3f && Math.Abs(car.position.x) < 1e-4f);
        Type("hold W D 1");
        Vector3 velocity = Get<Rigidbody>("Player").velocity;
        // After one second of D the car faces 20 degrees, checked to one decimal. The 5.0001 bound
        // is the speed cap with room for rounding.
        Assert.Equal(20f, car.eulerAngles.y, 1);
        Assert.True(velocity.x > 0f && velocity.magnitude <= 5.0001f);
        Assert.Contains("sound: engine idle", Type("hold 0.1"));
        Assert.False(Get<ParticleSystem>("Exhaust").isPlaying);
    }

    [Fact]
    public void Job08_TheCountdownWarnsUnderTenSecondsAndEndsTheRunAtZero()
    {
        Play();
        Type("hit wreckingball Building1", "hold 0.2");
        Assert.Contains("sound: time running out", Type("hold 52"));
        // The time text's material turns red once fewer than ten seconds remain.
        Assert.Equal(Color.red, Get<Text>("TimeText").material.color);
        Assert.False(Active("TimeOver"));
        Type("hold 9");
        Assert.True(Active("TimeOver") && Active("TimeOver1"));
        Assert.True(Get<PlayerMovement>("Player").timeOver);
        // A timed-out run freezes the car and the ball. The building's 750 is stored as the best.
        Assert.True(Get<Rigidbody>("Player").isKinematic && Get<Rigidbody>("wreckingball").isKinematic);
        Assert.Equal(750, PlayerPrefs.GetInt("highscore", 0));
        // A long frame (0.1 s) takes the time from 0.06 below zero before it rounds to zero.
        Restart();
        Play();
        // The limit is set after Play so that the countdown starts from 0.06.
        Get<Score>("Canvas").timeLimit = 0.06f;
        Time.timeScale = 6f;
        Type("hold 0.05");
        Assert.True(Get<PlayerMovement>("Player").timeOver);
    }

    [Fact]
    public void Job09_SmashingABuildingPaysAndAddsASecond()
    {
        Play();
        Score score = Get<Score>("Canvas");
        float before = score.timeLimit;
        string output = Type("hit wreckingball Building1");
        // A hit freezes game time at first; the 0.2 s hold that follows brings the scale back to
        // 1.
        Assert.Equal(0f, Time.timeScale);
        output += Type("hold 0.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(CameraOffset().magnitude > 0f);
        Assert.Equal(750, score.money);
        Assert.Equal("Money: $750", Shown("MoneyText"));
        // This is a range, not exactly one second more, because the countdown keeps running
        // through the 0.2 s hold.
        Assert.InRange(score.timeLimit, before + 0.7f, before + 1f);
        Assert.Contains("sound: coin", output);
        Assert.Equal(25, Get<ParticleSystem>("Dollars(Clone)").particleCount);
        // The building stays active, so Find still reaches it, but its renderer is off.
        Assert.False(GameObject.Find("Building1").GetComponent<Renderer>().enabled);
        Assert.Equal(25, Pieces());
        Type("hold 0.4");
        Assert.Equal(Vector3.zero, CameraOffset());
        // Two buildings in one step: each throws its own pieces.
        Type("hit wreckingball Building2", "hit wreckingball Building3", "hold 0.2");
        Assert.Equal(25, Pieces("Building2"));
        Assert.Equal(25, Pieces("Building3"));
    }

    [Fact]
    public void Job10_SmashingATreeHidesItAndThrowsPiecesFromTheContact()
    {
        Play();
        Type("hit wreckingball Tree", "hold 0.2");
        Assert.False(GameObject.Find("Tree1").GetComponent<Renderer>().enabled);
        Assert.Equal(10, Pieces());
        // The contact lies at +z of the origin, so each piece's first impulse points back along -z.
        Assert.True(Host.Objects().TrueForAll(o => o.GetComponent<BreakPiece>() == null || o.GetComponent<Rigidbody>().velocity.z < 0f));
        Assert.Equal(0, Get<Score>("Canvas").money);
    }

    [Fact]
    public void Job11_HittingAnObstacleEndsTheRun()
    {
        Play();
        Type("hit wreckingball Building1", "hold 0.2");
        string output = Type("hit Player Obstacle", "hold 0.5");
        Assert.Contains("sound: car hit", output);
        Assert.True(Active("GameOver1") && Active("GameOver2"));
        Assert.True(Get<PlayerMovement>("Player").carDestroyed);
        Assert.True(Get<Rigidbody>("wreckingball").isKinematic);
        // The crash stores the run's 750 as the best, just as time running out does.
        Assert.Equal(750, PlayerPrefs.GetInt("highscore", 0));
        string time = Shown("TimeText");
        Type("hold W 1");
        // After the crash the timer is frozen, and holding W does not move the car.
        Assert.Equal(time, Shown("TimeText"));
        Assert.Equal(0f, Get<Rigidbody>("Player").velocity.magnitude);
    }

    [Fact]
    public void Job12_TheBigPickUpGrowsTheBall()
    {
        Play();
        string output = Type("touch Player PowerUp1", "hold 0.1");
        Assert.Contains("sound: power-up 2 end", output);
        Assert.Equal(0.85f, GameObject.Find("wreckingball").transform.localScale.x, 4);
        Assert.True(CameraOffset().magnitude > 0f);
        Assert.False(Active("PowerUpBig"));
    }

    [Fact]
    public void Job13_TurboDoublesTheMoneyUntilItRunsOut()
    {
        Play();
        Assert.Contains("sound: power-up music", Type("touch Player PowerUp2", "hold 0.1"));
        // During turbo the field of view is 10; it goes back to 13 when turbo ends.
        Assert.Equal(10f, Camera.main.fieldOfView);
        Assert.True(Active("QuadClose") && Active("Shield") && Active("MoneyMultiplier"));
        Assert.True(Get<ParticleSystem>("SpeedParticles1").isPlaying);
        Assert.Equal("4.9", Shown("TextTurboTime"));
        Assert.Equal(90f, Get<PlayerMovement>("Player").speedF);
        Type("hit wreckingball Building1", "hold 0.2");
        // Turbo doubles a building's 750 to 1500. After turbo, the next building adds the plain
        // 750, which gives 2250.
        Assert.Equal(1500, Get<Score>("Canvas").money);
        Assert.Contains("sound: music", Type("hold 5"));
        Assert.Equal(13f, Camera.main.fieldOfView);
        Assert.False(Active("QuadClose") || Active("Shield") || Active("MoneyMultiplier"));
        Assert.Equal(75f, Get<PlayerMovement>("Player").speedF);
        Type("hit wreckingball Building2", "hold 0.2");
        Assert.Equal(2250, Get<Score>("Canvas").money);
    }

    [Fact]
    public void Job14_RRestartsAndEscapeShowsTheNewBestOnTheTitle()
    {
        Play();
        Type("hold W 1", "press R");
        Assert.Equal(Vector3.zero, GameObject.Find("Player").transform.position);
        Assert.True(Active("PressX"));
        Type("press X", "hit wreckingball Building1", "hold 0.2", "hit Player Obstacle", "press Escape");
        Assert.Equal("title", Host.scene);
        Assert.Equal("$750", Shown("HighScore"));
    }

    [Fact]
    public void Job15_SaveScoreKeepsTheBestForTheNextRun()
    {
        Play();
        Type("hit wreckingball Building1", "hold 0.2", "hit Player Obstacle", "hold 0.1", "send Canvas SaveScore");
        Restart();
        Assert.Equal("$750", Shown("HighScore"));
    }

    [Fact]
    public void Job16_PiecesAndDollarsGoAfterTheirTime()
    {
        Play();
        Type("hit wreckingball Building1", "hold 0.2");
        Vector3 building = GameObject.Find("Building1").transform.position;
        Type("hold 2");
        Assert.False(Active("Dollars(Clone)"));
        Assert.Equal(25, Pieces());
        // At least one piece has flown away from the building's place within 2 s.
        Assert.True(Host.Objects().Find(o => o.GetComponent<BreakPiece>() != null).transform.position != building);
        Type("hold 3");
        // By 5 s after the hit, every piece has gone.
        Assert.Equal(0, Pieces());
    }

    [Fact]
    public void Job17_TheSecondBallSmashesAndGrowsForTwentySeconds()
    {
        Play();
        Type("hit wreckingball2 Building4", "hit wreckingball2 Tree", "hold 0.2");
        // The second ball throws 10 pieces per object, against 25 from the first ball on a
        // building.
        Assert.Equal(10, Pieces("Building4"));
        Assert.Equal(10, Pieces("Tree1"));
        Assert.Equal(750, Get<Score>("Canvas").money);
        Assert.Contains("sound: power-up music", Type("send wreckingball2 PowerUpBig"));
        Rigidbody body = Get<Rigidbody>("wreckingball2");
        Assert.Equal(1.3f, body.transform.localScale.x);
        Assert.Equal(10f, body.mass);
        string output = Type("hold 20.1");
        Assert.Contains("sound: power-up end", output);
        Assert.Contains("sound: music", output);
        Assert.Equal(0.8f, body.transform.localScale.x);
        Assert.Equal(1.5f, body.drag);
    }

    [Fact]
    public void HighScoreIsWrittenOnlyWhenBeaten()
    {
        Play();
        Score score = Get<Score>("Canvas");
        score.StoreHighscore(750);
        // The lower 500 is ignored, so the stored best stays at 750.
        score.StoreHighscore(500);
        Assert.Equal(750, PlayerPrefs.GetInt("highscore", 0));
    }

    [Fact]
    public void SpeedCapKeepsTheDirection()
    {
        Play();
        Rigidbody body = Get<Rigidbody>("Player");
        // (6, 0, 8) has a magnitude of 10 and a direction of (0.6, 0, 0.8). The cap must shrink
        // the velocity to at most 5 without turning it.
        body.velocity = new Vector3(6f, 0f, 8f);
        Type("hold 0.02");
        Assert.Equal(new Vector3(0.6f, 0f, 0.8f), body.velocity.normalized);
        Assert.True(body.velocity.magnitude <= 5f);
    }

    [Fact]
    public void BrakesAndReverseStopThePush()
    {
        Play();
        Rigidbody body = Get<Rigidbody>("Player");
        // W and S together, or X with W, must cancel the push and keep the speed low.
        Type("hold W S 1");
        Assert.True(body.velocity.magnitude < 1f);
        Type("hold W 1", "hold X W 1");
        Assert.True(body.velocity.magnitude < 2.5f);
    }

    [Fact]
    public void TurboPickUpsStack()
    {
        Play();
        WreckingBall ball = Get<WreckingBall>("wreckingball");
        UnityEngine.Object.Instantiate(ball.powerUpSpeed, new Vector3(0f, 0f, 1f), Quaternion.identity);
        Type("touch Player PowerUp2", "touch Player PowerUp2");
        // One pick-up shows 4.9 s left after 0.1 s (Job13), which implies 5 s each; two pick-ups
        // make 10.
        Assert.Equal(10f, ball.timeLimitPower);
    }

    [Fact]
    public void ATreeTriggerEndsTheRunEvenWhenInvincible()
    {
        Play();
        PlayerMovement car = Get<PlayerMovement>("Player");
        car.isInvincible = true;
        // While invincible, touching a wrecking ball does not wreck the car, but a tree trigger
        // still does.
        Type("touch Player WreckingBall");
        Assert.False(car.carDestroyed);
        Type("touch Player Tree");
        Assert.True(car.carDestroyed);
    }

    [Fact]
    public void ALineTheExampleCannotFollowIsReportedAndTheRunGoesOn()
    {
        // An unknown line is reported as "can't follow: " followed by the line itself. The run
        // goes on, and the next click still loads the game.
        Assert.Equal("can't follow: fly 3" + Environment.NewLine, Type("fly 3"));
        Assert.StartsWith("can't follow", Type("hold Q 1"));
        Type("mouse 400 300", "click");
        Assert.Equal("scene01", Host.scene);
    }
}
