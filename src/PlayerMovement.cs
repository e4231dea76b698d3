/*
 * Drives the player car. Update reads the brake, restart and quit keys and handles idle audio.
 * Once Score reports the start press, FixedUpdate pushes the car toward a target object, turns it
 * with keys or the horizontal axis and caps its speed. Trigger contacts apply wrecking ball
 * power-ups or flag the run as over; solid hits on the ball, obstacles, buildings or trees end the
 * run and show the game-over objects. The carDestroyed and timeOver flags, set here and by Score,
 * freeze the rigidbody and stop input.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    /*
     This script is attached to Player and calculates movement 
     */

    public GameObject target;

    /// <summary>
    /// While driving, speedF is overwritten every physics step (0 when braking, 75 or 90
    /// otherwise), so its inspector value matters only before the first step.
    /// </summary>
    public float speedF = 5f;
    public float speedFT = 5f;
    public float maxSpeed = 5f;
    public float speedB = 2f;

    public float rotationSpeed = 10f;
    public float rotationSpeedController = 10f;
    public float rotationSpeedT = 10f;


    public bool carDestroyed;
    public bool isEmitting;

    public Rigidbody rg;


    private AudioSource m_audioSource;
    public AudioClip m_engine;
    public AudioClip m_engineIdle;
    public AudioClip m_CarHitSound;

    public ParticleSystem particles;

    private CameraShake camShake;

    public GameObject gameOver1;
    public GameObject gameOver2;

    private WreckingBall wreckB;
    private Score scoreScript;

    public bool timeOver;
    public bool gameStarted;

    private PowerUp1 powerUps;

    public bool isInvincible;

    public CameraPlayer playerCam; 

    public bool xIsDown;

    private bool brakes;

    public Vector3 treeCol;

    
    private Transform colPos;
    private GameObject colObj;

	void Awake () {

        

	}
	
	// Use this for initialization
	void Start () {

        isInvincible = false;

        // Collaborators are found by exact scene object names; if an object is missing, Find
        // returns null and the GetComponent call throws.
        powerUps = GameObject.Find("PowerUps").GetComponent<PowerUp1>();
        
        gameStarted = false;

        gameOver1.SetActive(false);
        gameOver2.SetActive(false);

        camShake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
        wreckB = GameObject.Find("wreckingball").GetComponent<WreckingBall>();

        scoreScript = GameObject.Find("Canvas").GetComponent<Score>();

        particles.Stop();

        m_audioSource = GetComponent<AudioSource>();
        m_audioSource.volume = 0.5f;

        rg = GetComponent<Rigidbody>();

        wreckB.Stop();

        carDestroyed = false;
     
	}


	
	// Update is called once per frame
	void Update () {

        // The brake is read in Update and consumed in FixedUpdate, so a held X or joystick button
        // 2 keeps speedF at 0.
        brakes = Input.GetButton("joystick button 2") || Input.GetKey(KeyCode.X);

        // This runs every frame after destruction, so the highscore check repeats; StoreHighscore
        // writes only when money beats the stored value.
        if (carDestroyed)
        {
           scoreScript.StopPlaying();
           scoreScript.StoreHighscore(scoreScript.money);
        }

        if (timeOver)
        {
            wreckB.Stop();
            rg.isKinematic = true;
        }

        if (Input.GetKeyDown(KeyCode.R) || Input.GetButtonDown("joystick button 3"))
        {
            Application.LoadLevel("scene01");
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("title");
        }

        if (!carDestroyed)
        {
                       
            // With no drive or steer input held, the idle clip is assigned, and it is played only
            // when the source is silent.
            if (!Input.GetButton("joystick button 0") && !Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.W) 
                && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.LeftArrow) 
                && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.D))
            {

                m_audioSource.clip = m_engineIdle;
                if (!m_audioSource.isPlaying)
                {
                    particles.Stop();
                    m_audioSource.Play();
                }
            }

        }
        
   
	}

    private void PlayEngineSound()
    {
        m_audioSource.clip = m_engine;
        if (!m_audioSource.isPlaying)
        {
            m_audioSource.Play();

            particles.Play();
        }
    }

    void FixedUpdate()
    {
        
        float hor = Input.GetAxis("Horizontal");

        

        // Driving needs the start press registered by Score and a run that is neither destroyed
        // nor out of time.
        if (!carDestroyed && !timeOver && scoreScript.XisPressed)
        {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) || Input.GetButton("joystick button 0"))
            {
                if (!brakes)
                {
                    MoveF();
                    PlayEngineSound();
                }
            }

            // Joystick button 0 plays exhaust particles even while braking, when MoveF is skipped.
            if (Input.GetButton("joystick button 0"))
            {
               
                particles.Play();
            }

            if (hor < -0.05f)
            {
                TurnLeftController();
            }

            if (hor > 0.05f)
            {
                TurnRightController();
            }

            if (brakes)
            {
                speedF = 0;
            }

            // Example: with a speed power-up active (timeLimitPower above 0) speedF becomes 90,
            // else 75; MoveF already ran above with the previous step's value, so the change takes
            // effect next step.
            if (!brakes)
            {
                if (wreckB.timeLimitPower <= 0f)
                {
                    speedF = 75f;
                }

                if (wreckB.timeLimitPower > 0f)
                {
                    speedF = 90f;
                }

            }

            // Joystick button 2 is also the brake, so pressing it both holds speedF at 0 and plays
            // the engine sound.
            if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || Input.GetButton("joystick button 2"))
            {
                MoveB();
                PlayEngineSound();
            }

            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                TurnLeft();
            }

            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                TurnRight();
            }
            
        }

        if (carDestroyed)
       {
            scoreScript.startTimeLimit = false;
            rg.isKinematic = true;
       }

        // Example: with maxSpeed 5, a velocity of (6, 0, 8), magnitude 10, becomes (3, 0, 4).
        if (rg.velocity.magnitude > maxSpeed)
        {
            rg.velocity = rg.velocity.normalized * maxSpeed;
        }

    }

    /// <summary>
    /// The force direction is the normalized vector from the car to target, so the car pushes
    /// toward wherever target sits; the distance does not change the force.
    /// </summary>
    private void MoveF()
    {
        if (!brakes)
        {
            Vector3 vel = target.transform.position - transform.position;
            vel.Normalize();

            rg.AddForce(vel * speedF, ForceMode.Force);
        }
    }

    private void RotateFJoystick()
    {
        float rot = Input.GetAxis("Horizontal") * rotationSpeed;
        rot *= Time.deltaTime;
        transform.Rotate(0, rot, 0);
    }

    /// <summary>
    /// Adds no force. It zeroes speedF after this step's forward push, so holding forward and back
    /// together makes the next step's MoveF push with 0 before speedF is set again.
    /// </summary>
    private void MoveB()
    {
        speedF = 0;
    }

    /// <summary>
    /// Keyboard turns rotate about world up at rotationSpeed degrees per second; inside
    /// FixedUpdate, Time.deltaTime returns the fixed step.
    /// </summary>
    private void TurnLeft()
    {
        transform.Rotate(-Vector3.up * Time.deltaTime * rotationSpeed, Space.World);
    }

    private void TurnRight()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed, Space.World);
    }

    private void TurnLeftController()
    {
        transform.Rotate(-Vector3.up * Time.deltaTime * rotationSpeedController, Space.World);
    }

    private void TurnRightController()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeedController, Space.World);
    }

    void OnTriggerEnter(Collider col)
    {

        // Trigger contacts only flag the run as over; the crash sound, shake and game-over display
        // happen in OnCollisionEnter.
        if (col.gameObject.tag == "Tree" || col.gameObject.tag == "WreckingBall" && !isInvincible)
        {
            Debug.Log("Boom! Car is destroyed!");
            scoreScript.StopPlaying();
            carDestroyed = true;
        }

        // The PowerUp1 tag makes the ball grow through PowerUpBig and plays PowerUp1's
        // m_PowerUp2End clip.
        if (col.gameObject.tag == "PowerUp1")
        {
            Debug.Log("Power up!!");
            Destroy(col.gameObject);

            powerUps.PlayPowerUp2Sound();
            camShake.ShakeSmall();

            wreckB.PowerUpBig();

        }

        if (col.gameObject.tag == "PowerUp2")
        {
            Debug.Log("Power up Speed!!");
            Destroy(col.gameObject);

            powerUps.PlayPowerUpSound();
            wreckB.SetFOVSmall();

            wreckB.quadClose.SetActive(true);
            // The big shake plays only when no speed power-up is running; picking another one
            // while active just adds 5 seconds, e.g. 3 left becomes 8.
            if (wreckB.timeLimitPower <= 0f)
            {
                camShake.ShakeBiggest();
            }
            wreckB.timeLimitPower += 5f;

        }

    }

    /// <summary>
    /// Both tag groups run the same steps. They flag the run killed so Score stops updating its
    /// text, stop sounds, shake the camera, disable this collider so later contacts do not repeat
    /// this, play the crash clip and show game over.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {

        if (col.gameObject.tag == "WreckingBall" || col.gameObject.tag == "Obstacle")
        {
           
            carDestroyed = true;
            scoreScript.killed = true;
            scoreScript.StopPlaying();

            wreckB.PlayHitSound();

            Debug.Log("Boom! Car is destroyed!");

            m_audioSource.Stop();
            m_audioSource.volume = 0.9f;

            camShake.ShakeBig();

            GetComponent<Collider>().enabled = false;

            PlayCarHitSound();
            wreckB.Stop();

            gameOver1.SetActive(true);
            gameOver2.SetActive(true);

            particles.Stop();
        }

        if (col.gameObject.tag == "Building1" || col.gameObject.tag == "Building2" || col.gameObject.tag == "Building3" || col.gameObject.tag == "Building4" || col.gameObject.tag == "Tree")
        {
            
            carDestroyed = true;
            scoreScript.killed = true;
            scoreScript.StopPlaying();

            wreckB.PlayHitSound();

            Debug.Log("Boom! Car is destroyed!");

            m_audioSource.Stop();
            m_audioSource.volume = 0.9f;

            camShake.ShakeBig();

            GetComponent<Collider>().enabled = false;

            PlayCarHitSound();
            wreckB.Stop();

            gameOver1.SetActive(true);
            gameOver2.SetActive(true);

            particles.Stop();
        }
    }

    private void PlayCarHitSound()
    {
        m_audioSource.clip = m_CarHitSound;
        m_audioSource.loop = false;
        m_audioSource.Play();
    }

    private void FireExhaust()
    {
        
    }

}
