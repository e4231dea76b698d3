/*
 * Runs the round timer and money display. Update waits for X or joystick button 0, then starts the
 * wrecking ball, music and start sound, swaps the start prompt for a fading start text, and counts
 * timeLimit down each frame. Below 10 seconds the time text turns red and a looping warning plays.
 * When the count reaches zero it sets the player's timeOver and stores the high score in
 * PlayerPrefs. PlayerMovement sets killed and calls StopPlaying when the car crashes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Score : MonoBehaviour {

    public Text scoreText;
    public Text scoreText2;
    public Text timeText;
    public Text timeText1;

    public int money;

    public float timeLimit = 60f;

    public Material fontMaterial;
    public Material fontMaterial1;

    private Vector3 vec;
    private float speed;

    public bool startTimeLimit;
    public bool killed;

    public GameObject startText;
    public GameObject startText1;
    public GameObject timeoverText;
    public GameObject timeoverText1;

    private float rounded = 60f;

    public GameObject startXText1;
    public GameObject startXText2;

    private PlayerMovement playerScript;

    public bool XisPressed;

    private AudioSource m_AudioSource;
    public AudioClip m_StartSound;
    public AudioClip m_timeRunningOut;

    private CameraPlayer mainCam;
    private WreckingBall wreckB;

    void Awake()
    {
        // Objects are found by exact scene names in Awake, before any Start runs.
        wreckB = GameObject.Find("wreckingball").GetComponent<WreckingBall>();

        mainCam = GameObject.Find("Main Camera").GetComponent<CameraPlayer>();

        m_AudioSource = GetComponent<AudioSource>();

        playerScript = GameObject.Find("Player").GetComponent<PlayerMovement>();

    }
	
	// Use this for initialization
	void Start () {

        m_AudioSource.volume = 1f;

        timeText1.material.SetColor("_Color", Color.white);
        scoreText.material.SetColor("_Color", Color.white);

        killed = false;
        XisPressed = false;
        startTimeLimit = false;
        ResetAlpha();
        speed = 0.25f;
        vec = new Vector3(1.25f, 1.25f, 1f);
        // Lines are split with a carriage return and newline, the same format Update writes.
        scoreText.text = "Money: \r\n$0";
        scoreText2.text = "Money: \r\n$0";
        timeText.text = "Time: \r\n";
        timeText1.text = "Time: \r\n";

	}

    /// <summary>
    /// Writes only a larger value, e.g. a stored 3000 and a new 2250 leave 3000; SaveScore flushes
    /// PlayerPrefs to disk.
    /// </summary>
    public void StoreHighscore(int newHighscore)
    {
        int oldHighScore = PlayerPrefs.GetInt("highscore", 0);
       
        if (newHighscore > oldHighScore)
        {
            PlayerPrefs.SetInt("highscore", newHighscore);
        }
    }

    public void SaveScore()
    {
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Only the Building type earns money: 1500 with the ball's multiplier on, 750 otherwise; any
	/// other type adds nothing.
	/// </summary>
	public void AddScore (string type)
    {
        if (wreckB.multiplier)
        {
            if (type == "Building")
            {
                money += 1500;
            }

        }

        else if (!wreckB.multiplier)
        {
            if (type == "Building")
            {
                money += 750;
            }
        }
    }

    public void AddTime (float time)
    {

        timeLimit = timeLimit + time;

    }
	
	// Update is called once per frame
	void Update () 
    {
        // XisPressed latches, so the ball, music and start sound fire once per scene load.
        if (Input.GetKey(KeyCode.X) || Input.GetButton("joystick button 0"))
        {
            if (!XisPressed)
            {
                XisPressed = true;
                wreckB.StartK();
                mainCam.PlayMusic();
                PlayStartSound();
            }
        }


        // Once, on the start press: the prompt is gone from then on.
        if (XisPressed && startXText1.activeSelf)
        {
            startXText1.SetActive(false);
            startXText2.SetActive(false);
            
            startText.SetActive(true);
            startText1.SetActive(true);

            StartCoroutine(FadeTo(0f, 0.75f));

            StartCoroutine(StartDisappearing());
            
            startTimeLimit = true;

        }
  
        // rounded starts at 60, so this stays false until the countdown rounds to zero, e.g. a
        // timeLimit of 0.04, or a long frame takes it below zero first.
        if (rounded <= 0f || timeLimit <= 0f)
        {
            // These steps run every frame once time is over, so the high score check repeats.
            playerScript.timeOver = true;
            timeoverText.SetActive(true);
            timeoverText1.SetActive(true);
            m_AudioSource.Stop();
            StoreHighscore(money);
        }


        // Above 10 seconds the looping warning is stopped if AddTime lifts the limit again; the
        // start sound plays on. At exactly 10 neither branch runs.
        if (timeLimit > 10f)
        {
            if (m_AudioSource.clip == m_timeRunningOut)
            {
                StopPlaying();
            }

            timeText.material.SetColor("_Color", Color.white);
            timeText1.material.SetColor("_Color", Color.white);
        }

        if (timeLimit < 10f)
        {
            // Volume is lowered every frame below 10 and is never raised again in this class.
            m_AudioSource.volume = 0.8f;

            // PlayTimeRunningOutSound starts the loop only when the source is silent, so it waits
            // for the start sound to finish.
            if (startTimeLimit && !playerScript.carDestroyed && !playerScript.timeOver)
            {
                PlayTimeRunningOutSound();
            }

            timeText.material.SetColor("_Color", Color.red);
            timeText1.material.SetColor("_Color", Color.red);
        }

        if (startTimeLimit && !playerScript.carDestroyed && timeLimit > 0)
        {
            // rounded is taken before the decrement, so the display lags one frame; e.g. a
            // timeLimit of 9.46 shows 9.5.
            rounded = Mathf.Round(timeLimit * 10f) / 10f;

            timeLimit -= Time.deltaTime;
        }

        if (startTimeLimit && !killed)
        {
            scoreText.text = "Money: \r\n$" + money;
            scoreText2.text = "Money: \r\n$" + money;
            timeText.text = "Time: \r\n" + rounded;
            timeText1.text = "Time: \r\n" + rounded;

            RectTransform rect = startText.gameObject.GetComponent<RectTransform>();
            RectTransform rect1 = startText1.gameObject.GetComponent<RectTransform>();

            // Lerping by speed * deltaTime each frame eases the start text toward scale (1.25,
            // 1.25, 1); at 60 fps each frame closes about 0.4% of the gap.
            startText.transform.localScale = Vector3.Lerp(rect.localScale, vec, speed * Time.deltaTime);
            startText1.transform.localScale = Vector3.Lerp(rect1.localScale, vec, speed * Time.deltaTime);
        }
	}

    private void StartNew()
    {
       
        
    }

    public IEnumerator StartDisappearing()
    {

        yield return new WaitForSeconds(0.75f);
        startText.SetActive(false);
        startText1.SetActive(false);
    }

    /// <summary>
    /// t advances by deltaTime / aTime, so with aTime 0.75 the alpha moves from its current value
    /// to aValue over about 0.75 seconds; the last step stops just short of aValue.
    /// </summary>
    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = fontMaterial.color.a;
        float alpha1 = fontMaterial1.color.a;

        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            fontMaterial.color = newColor;
            fontMaterial1.color = newColor;
            yield return null;
        }
    }

    private void ResetAlpha()
    {
        // A lerp from 1 to 1 is always 1, so both materials become opaque white, undoing the
        // transparency FadeTo leaves on them.
        Color newColor = new Color(1, 1, 1, Mathf.Lerp(1f, 1f, .01f));
        fontMaterial.color = newColor;
        fontMaterial1.color = newColor;
    }

    private void StartTimeLimit()
    {

        startTimeLimit = true;
    }


    public void PlayStartSound()
    {
        
        m_AudioSource.clip = m_StartSound;
        m_AudioSource.Play();

    }

    public void PlayTimeRunningOutSound()
    {
        if (!m_AudioSource.isPlaying)
        {
            m_AudioSource.clip = m_timeRunningOut;
            m_AudioSource.loop = true;
            m_AudioSource.Play();
        }

    }


    /// <summary>
    /// Stops whatever the source is playing; Update calls it when the time climbs back above 10
    /// during the warning.
    /// </summary>
    public void StopPlaying()
    {
        
        m_AudioSource.Stop();
        
    }
    
}
