// The engine's part, done on the stand-in in stubs/: it builds the two scenes in code (no scene files,
// no art), runs the frames, and takes one typed command a line. README.md lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Game
{
    /// <summary>
    /// Scene01 puts the camera here, and Show prints the camera's position minus this value, so any
    /// offset other than zero means something moved the camera, such as CameraShake, which returns
    /// it to the spot it recorded in its Start once a shake ends.
    /// </summary>
    private static Vector3 s_cameraRest = new Vector3(0f, 30f, -20f);

    public static void Main()
    {
        // The title must exist before the first command is read, or Show would have nothing to
        // print.
        Start();
        string line;
        // ReadLine gives null only at end of input, so the loop runs until the input closes and
        // then stored values are saved.
        while ((line = Console.ReadLine()) != null)
        {
            Do(line);
        }
        // As the engine does on quit.
        PlayerPrefs.Save();
    }

    public static void Start()
    {
        // Builders are registered before any load, because Host's EndFrame looks the scene name up
        // in its table when it loads.
        Host.AddScene("title", Title);
        Host.AddScene("scene01", Scene01);
        // LoadScene only records the name; the scene is built and its scripts get Awake and Start
        // inside the Frame below, which is why that one frame is needed before Show.
        SceneManager.LoadScene("title");
        Host.Frame();
        Show();
    }

    public static void Do(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words; a blank line gives no
        // words, selects "", falls to the default case and is reported as not understood.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "hold":
                    // The last word is the time in seconds, parsed with the invariant culture so
                    // "0.5" reads the same on every system; "hold W 0.5" rounds 0.5 × 60 to 30
                    // frames with W held, and "hold 2" runs 120 frames with nothing held.
                    float seconds = float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture);
                    Host.Hold((int)Math.Round(seconds * 60f), Keys(words[1..^1]));
                    break;
                case "press":
                    // One frame only; Hold clears the held and previously held sets afterwards, so
                    // every press counts as a fresh key-down.
                    Host.Hold(1, Keys(words[1..]));
                    break;
                case "mouse":
                    // Both coordinates are parsed before the position is set, so a missing or bad
                    // number leaves the pointer where it was and runs no frame.
                    Host.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                    Host.Hold(1, new string[0]);
                    break;
                case "click":
                    // Host's EndFrame resets mouseDown to false, so GetMouseButtonDown(0) is true
                    // in just this one frame.
                    Host.mouseDown = true;
                    Host.Hold(1, new string[0]);
                    break;
                case "hit":
                case "touch":
                    // "hit" sends a collision to both objects, "touch" a trigger to the named one
                    // only; an unknown name makes Find give null, which fails inside Contact and
                    // is reported as not understood.
                    Contact(words[0] == "hit", GameObject.Find(words[1]), words[2]);
                    break;
                case "send":
                    // No frame runs here, so Show reports the state straight after the message.
                    GameObject.Find(words[1]).SendMessage(words[2]);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
        {
            // Show is skipped, so for a line that can't be followed this message is the only
            // output; exceptions of other types are not caught here and leave Do and Main.
            Console.WriteLine("can't follow: " + line);
            return;
        }
        Show();
    }

    // KeyCode names, and button0 to button3 for the joystick's buttons.
    private static List<string> Keys(string[] words)
    {
        // A word starting with "button" becomes Host's button name, so "button2" gives "joystick
        // button 2"; other words are parsed as KeyCode ignoring case and written back in the
        // enum's spelling, so "w" becomes "W", the form Input.GetKey looks up.
        List<string> keys = new List<string>();
        foreach (string word in words)
        {
            // An unknown key name makes Enum.Parse throw ArgumentException and "buttonx" makes
            // int.Parse throw FormatException, both of which Do catches.
            keys.Add(word.StartsWith("button") ? "joystick button " + int.Parse(word.Substring(6)) : Enum.Parse<KeyCode>(word, true).ToString());
        }
        return keys;
    }

    // The contact that the stand-in doesn't compute, with the nearest object so tagged whose collider is on.
    private static void Contact(bool hit, GameObject o, string tag)
    {
        // A collider that is off takes no contacts.
        if (!o.GetComponent<Collider>().enabled) throw new ArgumentException();
        // Keeps the nearest candidate by centre distance; with strict less-than, the first one
        // found wins a tie.
        GameObject other = null;
        foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(tag))
        {
            Collider box = candidate.GetComponent<Collider>();
            // Excluding o lets its own tag be used, so "hit wreckingball WreckingBall" finds
            // wreckingball2 rather than the ball itself.
            if (candidate != o && box != null && box.enabled && (other == null || Distance(o, candidate) < Distance(o, other))) other = candidate;
        }
        // If no tagged object qualified, other is still null and this line throws
        // NullReferenceException, reported as not understood. The point is the midpoint: the ball
        // at (0, 0, -4) and Tree1 at (4, 0, 6) give (2, 0, 1).
        Vector3 point = (o.transform.position + other.transform.position) / 2f;
        if (!hit)
        {
            // Passing false for startedOnly delivers the message even to scripts whose Start has
            // not run yet.
            Host.Send(o, "OnTriggerEnter", other.GetComponent<Collider>(), false);
            return;
        }
        // Each side gets a Collision naming the other's collider at the same point, the named
        // object first.
        Host.Send(o, "OnCollisionEnter", new Collision(other.GetComponent<Collider>(), point), false);
        Host.Send(other, "OnCollisionEnter", new Collision(o.GetComponent<Collider>(), point), false);
    }

    private static float Distance(GameObject a, GameObject b)
    {
        // Distance between positions, not between collider surfaces, so a large building can lose
        // to a small object whose centre is nearer.
        return (a.transform.position - b.transform.position).magnitude;
    }

    // What a player would see.
    public static void Show()
    {
        // Host.Objects returns only active objects, so inactive labels and prefabs never appear in
        // these lists.
        List<string> texts = new List<string>();
        List<string> particles = new List<string>();
        List<string> things = new List<string>();
        int pieces = 0;
        foreach (GameObject o in Host.Objects())
        {
            Text text = o.GetComponent<Text>();
            ParticleSystem system = o.GetComponent<ParticleSystem>();
            Renderer look = o.GetComponent<Renderer>();
            // Line breaks are dropped so each text stays on one line; a material whose green is 0,
            // as with Color.red, is marked "(red)".
            if (text != null) texts.Add(o.name + ": " + text.text.Replace("\r\n", "") + (text.material.color.g == 0f ? " (red)" : ""));
            // A system is listed while it plays or still has particles, with the count shown only
            // when above zero.
            if (system != null && (system.isPlaying || system.particleCount > 0)) particles.Add(o.name + (system.particleCount > 0 ? " x" + system.particleCount : ""));
            // Pick-ups are recognised by tag, so only copies placed in the scene are listed, never
            // the prefab.
            if (o.tag == "PowerUp1" || o.tag == "PowerUp2") things.Add("pick-up " + o.name);
            // A disabled renderer is what marks an object as smashed here.
            if (look != null && !look.enabled) things.Add("smashed " + o.name);
            if (o.GetComponent<BreakPiece>() != null) pieces++;
        }
        Console.WriteLine("[" + Host.scene + "] " + string.Join(" | ", texts));
        // Menu exists only in the title scene; there the x scale of each button's graphics object
        // is printed and Show returns before looking up the car, ball and camera, which exist only
        // in scene01.
        GameObject menu = GameObject.Find("Menu");
        if (menu != null)
        {
            MainMenu buttons = menu.GetComponent<MainMenu>();
            Console.WriteLine("  buttons: New Game " + buttons.startButtonGraphics.transform.localScale.x + ", Credits " + buttons.creditsButtonGraphics.transform.localScale.x);
            return;
        }
        GameObject car = GameObject.Find("Player");
        GameObject ball = GameObject.Find("wreckingball");
        Transform camera = Camera.main.transform;
        // Heading is the y angle rounded to whole degrees, speed has one decimal, and the ball
        // counts as held while its body is kinematic.
        Console.WriteLine("  car " + car.transform.position + " heading " + Math.Round(car.transform.eulerAngles.y) + " speed " + car.GetComponent<Rigidbody>().velocity.magnitude.ToString("F1")
            + " | ball " + ball.transform.localScale.x + (ball.GetComponent<Rigidbody>().isKinematic ? " held" : " free") + ", ball2 " + GameObject.Find("wreckingball2").transform.localScale.x
            + " | camera fov " + Camera.main.fieldOfView + " offset " + (camera.position - s_cameraRest));
        Console.WriteLine("  particles: " + string.Join(", ", particles) + " | pieces flying: " + pieces + " | " + string.Join(", ", things));
    }

    private static GameObject Make(string name, string tag, Vector3 place)
    {
        // A bare object with only a name, tag and position; callers add every component.
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.position = place;
        return o;
    }

    private static GameObject Label(string name, string text, bool active)
    {
        // A label made inactive is left out of Show's list until a script activates it.
        GameObject o = new GameObject(name);
        o.AddComponent<RectTransform>();
        o.AddComponent<Text>().text = text;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Every solid stands at y 0 with a box collider of the given size and a renderer, so Show can
    /// report it as smashed once the renderer is turned off.
    /// </summary>
    private static GameObject Solid(string name, string tag, float x, float z, Vector3 size)
    {
        GameObject o = Make(name, tag, new Vector3(x, 0f, z));
        o.AddComponent<Collider>().size = size;
        o.AddComponent<Renderer>();
        return o;
    }

    private static AudioClip Clip(string name)
    {
        // A clip that only carries a name; nothing here gives it audio data.
        return new AudioClip { name = name };
    }

    private static GameObject Effect(string name, bool prefab)
    {
        // A prefab effect comes from Host.Prefab, which keeps it out of the scene list, so it is
        // neither updated nor shown until copied into the scene.
        GameObject o = prefab ? Host.Prefab(name) : new GameObject(name);
        o.AddComponent<ParticleSystem>();
        return o;
    }

    private static GameObject[] Pieces(string name)
    {
        // One prefab with a Rigidbody and a BreakPiece; each copy in the scene is counted as a
        // flying piece by Show.
        GameObject piece = Host.Prefab(name);
        piece.AddComponent<Rigidbody>();
        piece.AddComponent<BreakPiece>();
        return new GameObject[] { piece };
    }

    private static GameObject PickUp(string name, string tag)
    {
        // The tag is set on the prefab, so copies carry it and Show lists them as pick-ups.
        GameObject pickUp = Host.Prefab(name);
        pickUp.tag = tag;
        pickUp.AddComponent<Collider>();
        return pickUp;
    }

    // The title: the screen is 800 by 600 pixels, and the pointer reaches the buttons' colliders.
    private static void Title()
    {
        // The camera sits at the screen's centre, (400, 300), of the 800 by 600 screen.
        Make("Main Camera", "MainCamera", new Vector3(400f, 300f, -10f)).AddComponent<Camera>();
        GameObject menu = new GameObject("Menu");
        MainMenu script = menu.AddComponent<MainMenu>();
        script.m_as = menu.AddComponent<AudioSource>();
        script.m_SelectSound = Clip("select");
        script.StartsAnim = menu.AddComponent<Animator>();
        // Chained assignment puts the same object in both fields; a pointer at (400, 300) is at
        // S's centre and one at (400, 200) at C's.
        script.S = script.startButton = Make("S", "NewGame", new Vector3(400f, 300f, 0f));
        script.C = script.creditsButton = Make("C", "Credits", new Vector3(400f, 200f, 0f));
        script.S.AddComponent<Collider>().size = new Vector3(200f, 60f, 1f);
        script.C.AddComponent<Collider>().size = new Vector3(200f, 60f, 1f);
        script.STARTBUTTON = script.S.transform;
        script.CREDITSBUTTON = script.C.transform;
        script.startButtonGraphics = new GameObject("NewGameGraphics");
        script.startButtonGraphics2 = new GameObject("NewGameGraphics2");
        script.creditsButtonGraphics = new GameObject("CreditsGraphics");
        script.creditsButtonGraphics2 = new GameObject("CreditsGraphics2");
        script.menuCanvas = Label("MenuCanvas", "New Game / Credits", true);
        // The credits label starts inactive, so Show lists it only after a script shows it.
        script.creditCanvas = Label("CreditCanvas", "Credits", false);
        script.titleScreen = Label("TitleScreen", "Wrecking Ball", true);
        script.titleScreen.transform.position = new Vector3(400f, 500f, 0f);
        // The title's collider is 800 by 200, centred at y 500 across the full screen width.
        script.titleScreen.AddComponent<Collider>().size = new Vector3(800f, 200f, 1f);
        // The high score text starts empty, so its line in Show stays blank until a script writes
        // it.
        script.highScoreText = Label("HighScore", "", true).GetComponent<Text>();
    }

    // The game: the car at the origin heading +z, the ball behind it, the town ahead.
    private static void Scene01()
    {
        // The field of view set below is what Show prints as camera fov.
        GameObject camera = Make("Main Camera", "MainCamera", s_cameraRest);
        camera.AddComponent<Camera>().fieldOfView = 13f;
        camera.AddComponent<CameraShake>();
        camera.AddComponent<AudioSource>();
        CameraPlayer music = camera.AddComponent<CameraPlayer>();
        music.m_Music = Clip("music");
        music.m_PowerUpMusic = Clip("power-up music");
        // This object holds only the colour correction component and has no camera.
        new GameObject("GUI Camera").AddComponent<ColorCorrectionCurves>();

        GameObject player = Solid("Player", "Player", 0f, 0f, new Vector3(1f, 1f, 2f));
        player.AddComponent<AudioSource>().loop = true;
        PlayerMovement car = player.AddComponent<PlayerMovement>();
        car.rg = player.AddComponent<Rigidbody>();
        car.rg.drag = 1f;
        car.target = new GameObject("Target");
        // The target is a child one unit ahead along local +z, the car's starting heading.
        car.target.transform.parent = player.transform;
        car.target.transform.localPosition = new Vector3(0f, 0f, 1f);
        car.gameOver1 = Label("GameOver1", "GAME OVER", true);
        car.gameOver2 = Label("GameOver2", "Press R to restart", true);
        // The exhaust is made in the scene, not as a prefab, so Show lists it while it plays.
        car.particles = Effect("Exhaust", false).GetComponent<ParticleSystem>();
        car.m_engine = Clip("engine");
        car.m_engineIdle = Clip("engine idle");
        car.m_CarHitSound = Clip("car hit");

        // These prefabs stay outside the scene and are shared by both balls.
        GameObject[] treePieces = Pieces("TreePiece");
        GameObject[] buildingPieces = Pieces("BuildingPiece");
        GameObject dollars = Effect("Dollars", true);
        dollars.AddComponent<DestroySecs>();
        GameObject bigPickUp = PickUp("PowerUpBig", "PowerUp1");
        GameObject speedPickUp = PickUp("PowerUpSpeed", "PowerUp2");

        GameObject ballObject = Solid("wreckingball", "WreckingBall", 0f, -4f, Vector3.one);
        // Show prints this x scale, so the ball starts as "ball 0.8" and any script that resizes
        // it shows there.
        ballObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        ballObject.AddComponent<AudioSource>();
        WreckingBall ball = ballObject.AddComponent<WreckingBall>();
        ball.rg = ballObject.AddComponent<Rigidbody>();
        ball.m_HitSound = Clip("hit");
        ball.m_ExplosionSound = Clip("explosion");
        ball.m_CarHitSound = Clip("car hit");
        ball.m_BuildingExplosionSound = Clip("building explosion");
        ball.decreaseSize = Clip("decrease size");
        ball.breakPieces = treePieces;
        // All four building fields hold the same one-element array.
        ball.buildingPieces = ball.building2Pieces = ball.building3Pieces = ball.building4Pieces = buildingPieces;
        ball.dollarParticle = dollars;
        ball.powerUpBig = bigPickUp;
        ball.powerUpSpeed = speedPickUp;
        ball.speedParticles1 = Effect("SpeedParticles1", false);
        ball.speedParticles2 = Effect("SpeedParticles2", false);
        ball.speedParticles3 = Effect("SpeedParticles3", false);
        ball.quadFar = new GameObject("QuadFar");
        ball.quadClose = new GameObject("QuadClose");
        ball.quadClose.SetActive(false);
        ball.shield = new GameObject("Shield");
        ball.moneyMultiplier = Label("MoneyMultiplier", "x2", false);
        ball.moneyMultiplier2 = Label("MoneyMultiplier2", "x2", false);
        ball.car = player;

        // The second ball stands 20 units to the side at scale 1 and reuses the first ball's clips
        // and prefabs.
        GameObject ball2Object = Solid("wreckingball2", "WreckingBall", 20f, 0f, Vector3.one);
        ball2Object.AddComponent<AudioSource>();
        WreckingBall2 ball2 = ball2Object.AddComponent<WreckingBall2>();
        ball2.rg = ball2Object.AddComponent<Rigidbody>();
        ball2.m_HitSound = ball.m_HitSound;
        ball2.m_ExplosionSound = ball.m_ExplosionSound;
        ball2.m_BuildingExplosionSound = ball.m_BuildingExplosionSound;
        ball2.breakPieces = treePieces;
        ball2.buildingPieces = ball2.building2Pieces = ball2.building3Pieces = ball2.building4Pieces = buildingPieces;
        ball2.powerUpBig = bigPickUp;
        ball2.powerUpSpeed = speedPickUp;

        GameObject powerUps = new GameObject("PowerUps");
        powerUps.AddComponent<AudioSource>();
        PowerUp1 sounds = powerUps.AddComponent<PowerUp1>();
        sounds.m_PowerUp1 = Clip("power-up");
        sounds.m_PowerUpEnd = Clip("power-up end");
        sounds.m_PowerUp2End = Clip("power-up 2 end");
        sounds.m_Coin = Clip("coin");
        sounds.m_Coin2 = Clip("coin 2");
        sounds.m_Coin3 = Clip("coin 3");

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<AudioSource>();
        Score score = canvas.AddComponent<Score>();
        score.scoreText = Label("MoneyText", "", true).GetComponent<Text>();
        score.scoreText2 = Label("MoneyText2", "", true).GetComponent<Text>();
        score.timeText = Label("TimeText", "", true).GetComponent<Text>();
        score.timeText1 = Label("TimeText1", "", true).GetComponent<Text>();
        score.fontMaterial = new Material();
        score.fontMaterial1 = new Material();
        // The "Press X" labels start shown, while "GO!" and "TIME OVER" start hidden.
        score.startXText1 = Label("PressX", "Press X to start", true);
        score.startXText2 = Label("PressX2", "Press X to start", true);
        score.startText = Label("StartText", "GO!", false);
        score.startText1 = Label("StartText1", "GO!", false);
        score.timeoverText = Label("TimeOver", "TIME OVER", false);
        score.timeoverText1 = Label("TimeOver1", "TIME OVER", false);
        score.m_StartSound = Clip("start");
        score.m_timeRunningOut = Clip("time running out");
        // These two labels are assigned to no field here.
        Label("TextTurboTime", "", true);
        Label("TextTurboTime1", "", true);

        // Trees and buildings stand along z from 6 to 32, each with DestroyIfNoCollider; the
        // obstacle at z 40 has none.
        Solid("Tree1", "Tree", 4f, 6f, Vector3.one).AddComponent<DestroyIfNoCollider>();
        Solid("Tree2", "Tree", -4f, 8f, Vector3.one).AddComponent<DestroyIfNoCollider>();
        Solid("Tree3", "Tree", 5f, 14f, Vector3.one).AddComponent<DestroyIfNoCollider>();
        Solid("Building1", "Building1", -8f, 12f, new Vector3(4f, 6f, 4f)).AddComponent<DestroyIfNoCollider>();
        Solid("Building2", "Building2", 8f, 20f, new Vector3(4f, 6f, 4f)).AddComponent<DestroyIfNoCollider>();
        Solid("Building3", "Building3", -8f, 26f, new Vector3(4f, 8f, 4f)).AddComponent<DestroyIfNoCollider>();
        Solid("Building4", "Building4", 8f, 32f, new Vector3(6f, 3f, 6f)).AddComponent<DestroyIfNoCollider>();
        Solid("Obstacle", "Obstacle", 0f, 40f, new Vector3(6f, 1f, 1f));
        // The name is set after copying, so these copies have exactly the prefab names whatever
        // Instantiate calls a copy.
        UnityEngine.Object.Instantiate(bigPickUp, new Vector3(2f, 0f, 10f), Quaternion.identity).name = "PowerUpBig";
        UnityEngine.Object.Instantiate(speedPickUp, new Vector3(-2f, 0f, 16f), Quaternion.identity).name = "PowerUpSpeed";
    }
}
