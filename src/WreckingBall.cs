/*
 * Drives a physics ball that smashes tagged scenery and runs a timed turbo mode. Start looks up
 * scene objects by name. Update counts the turbo timer down and uses the shield's active state as
 * a latch, so turbo setup and teardown each run once per turbo. OnCollisionEnter passes each hit
 * to a coroutine chosen by tag, which freezes game time briefly, then hides the hit object, plays
 * a sound and scatters random debris prefabs. The coroutines read the hit from colObj, so the
 * collision handler must set it before starting them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WreckingBall : MonoBehaviour
{
	/// <summary>
	/// One shared source plays every clip, so starting a new clip cuts off the one before it.
	/// </summary>
	private AudioSource m_AudioSource;
	public AudioClip m_HitSound;
	public AudioClip m_ExplosionSound;
	public AudioClip m_CarHitSound;
	public AudioClip m_BuildingExplosionSound;
	public GameObject [] breakPieces;
	public GameObject [] buildingPieces;
	public GameObject[] building2Pieces;
	public GameObject[] building3Pieces;
	public GameObject[] building4Pieces;
	private Transform colPos;
	private GameObject colObj;
	private CameraShake camShake;
	public Vector3 treeCol;
	private Score scoreScript;
	public GameObject dollarParticle;
	public Rigidbody rg;
	private PowerUp1 powerUps;
	public GameObject powerUpBig;
	public GameObject powerUpSpeed;
	private CameraPlayer camScript;
	public GameObject normalLenght;
	public GameObject longLength;
	public GameObject speedParticles1;
    public GameObject speedParticles2;
    public GameObject speedParticles3;
	private PlayerMovement playerMov;
	public GameObject quadFar;
	public GameObject quadClose;
    public GameObject shield;

	private bool speedPowerUpActive;
	private bool speedOn;
	/// <summary>
	/// Seconds of turbo left. Any value above zero switches turbo on in Update, and Start resets it
	/// to 0.
	/// </summary>
	public float timeLimitPower;
	private Camera cam;

	public GameObject dollars;
	public ColorCorrectionCurves colorCurves;
	public Text turbo;
	public Text turbo1;
	/// <summary>
	/// Remaining turbo time to one decimal place, as shown in both turbo texts.
	/// </summary>
	private float rounded;
	public GameObject moneyMultiplier;
	public GameObject moneyMultiplier2;
	public bool multiplier;
    public AudioClip decreaseSize;
	public GameObject [] powerUpsList;

	public GameObject car;
	private Material carMat;
	private Material carMatNormal;
	private Color normalColor;

	void Start()
    {
        if (shield == null)
        {
            Debug.Log("dep");
        }
       
        // Both fields are read from the same renderer's material. normalColor keeps the colour
        // from before any turbo tint so the teardown in Update can restore it.
        carMat = car.GetComponent<Renderer>().material;
		carMatNormal = car.GetComponent<Renderer>().material;
		normalColor = carMatNormal.color;
        // These lookups use exact scene object names. Find returns null for a missing or renamed
        // object, and the chained GetComponent then throws.
        turbo = GameObject.Find ("TextTurboTime").GetComponent<Text> ();
		turbo1 = GameObject.Find ("TextTurboTime1").GetComponent<Text> ();
		colorCurves = GameObject.Find ("GUI Camera").GetComponent<ColorCorrectionCurves> ();
		timeLimitPower = 0;
        // The shield starts hidden, and Update treats an inactive shield as turbo not yet started.
        shield.SetActive(false);
		playerMov = GameObject.Find ("Player").GetComponent<PlayerMovement> ();
		powerUps = GameObject.Find ("PowerUps").GetComponent<PowerUp1> ();
		rg = GetComponent<Rigidbody> ();
        scoreScript = GameObject.Find("Canvas").GetComponent<Score>();
        m_AudioSource = GetComponent<AudioSource>();
        camShake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
		camScript = GameObject.Find ("Main Camera").GetComponent<CameraPlayer> ();
		cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();

    }
    /// <summary>
    /// Narrows the main camera. The turbo teardown in Update sets the field of view back to 13.
    /// </summary>
    public void SetFOVSmall()
    {
        cam.fieldOfView = 10;

    }
    void Update()
	{
        // This branch runs every frame while turbo time remains. Time.deltaTime is scaled, so the
        // countdown holds still during the hit pauses that set timeScale to 0.
        if (timeLimitPower > 0)
        {
            multiplier = true;
            carMat.color = new Color(Random.Range(1f, 0f), Random.Range(1f, 1f), Random.Range(1f, 1f));
            // Example: 3.46 seconds becomes 34.6, rounds to 35 and shows as 3.5.
            rounded = Mathf.Round(timeLimitPower * 10) / 10;
            turbo.text = "" + rounded;
            turbo1.text = "" + rounded;
            timeLimitPower = timeLimitPower - Time.deltaTime;
            playerMov.speedF = 90;

            // Setup runs only on the first turbo frame because it activates the shield at its end.
            // On that frame the texts show 0 instead of the rounded time.
            if (shield.active == false)
            {
                // Snapshot of the objects tagged PowerUp1 at turbo start. The array is replaced,
                // not added to.
                powerUpsList = GameObject.FindGameObjectsWithTag("PowerUp1");
                carMat = carMatNormal;
                DecPlay();
                moneyMultiplier.SetActive(true);
                moneyMultiplier2.SetActive(true);
                turbo.text = "" + 0;
                turbo1.text = "" + 0;
                camScript.PlayPowerUp();
                speedParticles1.GetComponent<ParticleSystem>().Play();
                speedParticles2.GetComponent<ParticleSystem>().Play();
                speedParticles3.GetComponent<ParticleSystem>().Play();
                shield.SetActive(true);
            }
        }


		// Teardown runs once per turbo because it fires only while the shield is active and hides
		// the shield at the end. It resets the ball to 0.8 scale, undoing growth from PowerUpBig,
		// and returns the player speed from 90 to 75.
		if (timeLimitPower <= 0 && shield.active == true)
		{
			carMat.color = normalColor;
			transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			multiplier = false;
			moneyMultiplier.SetActive(false);
            moneyMultiplier2.SetActive(false);
            camScript.PlayMusic();
			camShake.ShakeBig ();
			playerMov.speedF = 75;
            cam.fieldOfView = 13;
            shield.SetActive(false);
			quadClose.SetActive(false);
			speedParticles1.GetComponent<ParticleSystem>().Stop();
            speedParticles2.GetComponent<ParticleSystem>().Stop();
            speedParticles3.GetComponent<ParticleSystem>().Stop();
        }
	}

	void OnCollisionEnter(Collision col)
	{
        if (col.gameObject.tag == "Tree")
		{
			// Integer Random.Range excludes the upper bound, so the roll is 1 to 12 and each drop
			// below has a one-in-twelve chance. The big power-up can drop only while turbo is
			// running.
			int randomIndex = UnityEngine.Random.RandomRange (1, 13);
            if (timeLimitPower > 0 && randomIndex == 1)
            {
                Instantiate(powerUpBig, col.transform.position, Quaternion.identity);
            }
            if (randomIndex == 2)
            {
                Instantiate(powerUpSpeed, col.transform.position, Quaternion.identity);
            }
            camShake.Shake();
            treeCol = col.contacts[0].point;

            // Disabling the collider at once stops the same object from hitting again while its
            // pause coroutine waits.
            col.collider.enabled = false;
            colPos = col.transform;
            colObj = col.gameObject;
            // The white emission flashes the hit object during the frozen moment before it is
            // hidden.
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(Pause(0.05f));
            Debug.Log("Tree!");
        }

        if (col.gameObject.tag == "Building1")
        {
            col.collider.enabled = false;
            camShake.ShakeBig();
            colPos = col.transform;
            colObj = col.gameObject;
            powerUps.PlayCoin();
            // A building hit is marked by the coin sound and 25 dollar particles, and the
            // coroutine adds the score afterwards.
            GameObject Particle = Instantiate(dollarParticle, colPos.position, Quaternion.identity) as GameObject;
            Particle.GetComponent<ParticleSystem>().Emit(25);
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding(0.05f));
            Debug.Log("Building!");
        }

        if (col.gameObject.tag == "Building2")
        {
            col.collider.enabled = false;
            camShake.ShakeBig();
            colPos = col.transform;
            colObj = col.gameObject;
            powerUps.PlayCoin();
            GameObject Particle2 = Instantiate(dollarParticle, colPos.position, Quaternion.identity) as GameObject;
            Particle2.GetComponent<ParticleSystem>().Emit(25);
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding2(0.05f));
            Debug.Log("Building2!");
        }
       
        if (col.gameObject.tag == "Building3")
        {
            col.collider.enabled = false;
            camShake.ShakeBig();
            colPos = col.transform;
            colObj = col.gameObject;
            powerUps.PlayCoin();
            GameObject Particle3 = Instantiate(dollarParticle, colPos.position, Quaternion.identity) as GameObject;
            Particle3.GetComponent<ParticleSystem>().Emit(25);
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding3(0.05f));
            Debug.Log("Building3!");
        }

        if (col.gameObject.tag == "Building4")
        {
            col.collider.enabled = false;
            camShake.ShakeBig();
            colPos = col.transform;
            colObj = col.gameObject;
            powerUps.PlayCoin();
            GameObject Particle4 = Instantiate(dollarParticle, colPos.position, Quaternion.identity) as GameObject;
            Particle4.GetComponent<ParticleSystem>().Emit(25);
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding4(0.05f));
            Debug.Log("Building3!");
        }
    }

    /// <summary>
    /// Freezes the game for 0.05 seconds of real time, then hides the tree, plays the explosion and
    /// spawns 10 random break pieces at its position.
    /// </summary>
    public IEnumerator Pause(float p)
	{
		// Kept for after the pause: a hit in the pause sets colObj and colPos anew.
		GameObject hitObj = colObj;
		PlayHitSound ();
		// With timeScale at 0, scaled waits such as WaitForSeconds would not end. The loop
		// therefore checks unscaled real time and yields one frame at a time.
		Time.timeScale = 0.0f;
		var pauseEndTime = Time.realtimeSinceStartup + 0.05f;
		while(Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		Time.timeScale = 1;
        // Only the renderer is hidden, so the object stays in the scene with its collider already
        // off.
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
		PlayExplosionSound ();
        
        while (j < 10)
        {
            // Integer Random.Range excludes Length, so the index stays in range as long as the
            // array holds at least one prefab. On an empty array Range returns 0 and the lookup
            // throws.
            int randomBreakPiece = UnityEngine.Random.Range(0, breakPieces.Length);
            Instantiate(breakPieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
            j++;
        }
       
    }

    /// <summary>
    /// Same freeze as Pause but for 0.1 seconds. Afterwards it scores the building, adds one unit
    /// of time through Score and spawns 25 pieces from buildingPieces.
    /// </summary>
    public IEnumerator PauseBuilding(float p)
    { 
        GameObject hitObj = colObj;
        PlayHitSound();
        Time.timeScale = 0.0f;
        var pauseEndTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
        PlayBuildingExplosionSound();

        scoreScript.AddScore("Building");
        scoreScript.AddTime(1);

        while (j < 25)
		{
			int randomBreakPiece = UnityEngine.Random.Range(0, buildingPieces.Length);
			Instantiate(buildingPieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
			j++;
		}
    }

    /// <summary>
    /// Matches PauseBuilding except that the debris comes from building2Pieces.
    /// </summary>
    public IEnumerator PauseBuilding2(float p)
    {
        GameObject hitObj = colObj;
        PlayHitSound();
        Time.timeScale = 0.0f;
        var pauseEndTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
        PlayBuildingExplosionSound();

        scoreScript.AddScore("Building");
        scoreScript.AddTime(1);

        while (j < 25)
        {
            int randomBreakPiece = UnityEngine.Random.Range(0, building2Pieces.Length);
            Instantiate(building2Pieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
            j++;
        }
    }
    /// <summary>
    /// Matches PauseBuilding except that the debris comes from building3Pieces.
    /// </summary>
    public IEnumerator PauseBuilding3(float p)
    {
        GameObject hitObj = colObj;
        PlayHitSound();
        Time.timeScale = 0.0f;
        var pauseEndTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
        PlayBuildingExplosionSound();

        scoreScript.AddScore("Building");
        scoreScript.AddTime(1);

        while (j < 25)
        {
            int randomBreakPiece = UnityEngine.Random.Range(0, building3Pieces.Length);
            Instantiate(building3Pieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
            j++;
        }
    }
    /// <summary>
    /// Matches PauseBuilding except that it spawns only 10 pieces, from building4Pieces.
    /// </summary>
    public IEnumerator PauseBuilding4(float p)
    {
        GameObject hitObj = colObj;
        PlayHitSound();
        Time.timeScale = 0.0f;
        var pauseEndTime = Time.realtimeSinceStartup + 0.1f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
        PlayBuildingExplosionSound();

        scoreScript.AddScore("Building");
        scoreScript.AddTime(1);

        while (j < 10)
        {
            int randomBreakPiece = UnityEngine.Random.Range(0, building4Pieces.Length);
            Instantiate(building4Pieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
            j++;
        }
    }

    /// <summary>
    /// Setting the clip and calling Play restarts the shared source, so the explosion sound played
    /// after each pause replaces this one.
    /// </summary>
    public void PlayHitSound()
	{
		m_AudioSource.clip = m_HitSound;
		m_AudioSource.Play();
	}

	void PlayExplosionSound()
	{
		m_AudioSource.clip = m_ExplosionSound;
		m_AudioSource.Play ();

	}

	void PlayBuildingExplosionSound()
	{
		m_AudioSource.clip = m_BuildingExplosionSound;
		m_AudioSource.Play ();

	}

	/// <summary>
	/// Plays the decreaseSize clip on the shared source when turbo starts.
	/// </summary>
	void DecPlay()
	{
		m_AudioSource.clip = decreaseSize;
		m_AudioSource.Play ();
	}

	/// <summary>
	/// While kinematic, the rigidbody is not moved by forces or collisions. StartK clears the flag
	/// again.
	/// </summary>
	public void Stop()
	{
		rg.isKinematic = true;
	}

	public void StartK()
	{
		rg.isKinematic = false ;
	}


	/// <summary>
	/// Each call lifts the ball 0.5 along its own up axis and grows it by 0.05 per axis until the
	/// scale equals 2.5, using Unity's approximate vector equality. Starting from the 0.8 set by
	/// turbo teardown, 34 calls reach 2.5.
	/// </summary>
	public void PowerUpBig()
	{
		if (transform.localScale != new Vector3 (2.5f, 2.5f, 2.5f)) 
		{
			transform.Translate(new Vector3 (0, 0.5f, 0), Space.Self);
			transform.localScale = transform.localScale + new Vector3 (0.05f, 0.05f, 0.05f);
		}
	}
}
