/*
 * Runs the title menu. Each frame it casts a ray from the mouse into the scene and uses the hit
 * object's tag to shrink the start or credits button graphics while hovered and to react to
 * clicks. Clicking the start target loads the game scene. Clicking credits swaps the menu canvas
 * for the credits canvas and blocks starting, and Escape restores the menu. The stored high score
 * is shown on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public GameObject startButton;
    public GameObject creditsButton;

    public GameObject startButtonGraphics;
    public GameObject startButtonGraphics2;
    public GameObject creditsButtonGraphics;
    public GameObject creditsButtonGraphics2;

    public Transform STARTBUTTON;
    public Transform CREDITSBUTTON;

    public Animator StartsAnim;

    public AudioSource m_as;

    public bool canPlay1;
    public bool canPlay2;

    public Text highScoreText;

    public bool canClickStart = true;

    public AudioClip m_SelectSound;

    public GameObject creditCanvas;
    public GameObject menuCanvas;
    public GameObject titleScreen;
    public GameObject S;
    public GameObject C;

    private Ray ray;
    private RaycastHit hit;
	// Use this for initialization
	void Start () {

        canClickStart = true;

        // Reads the same highscore key that Score writes; shows 0 when nothing is stored yet.
        highScoreText.text = "$" + PlayerPrefs.GetInt("highscore", 0).ToString();

        canPlay1 = true;
        canPlay2 = true;

        m_as = GetComponent<AudioSource>();

        // These scales are the unhovered sizes; Update shrinks the graphics while the mouse is
        // over a button and restores these values otherwise.
        creditsButtonGraphics.transform.localScale = new Vector3(2.08f, 2.08f, 2.08f);
        creditsButtonGraphics2.transform.localScale = new Vector3(2.18f, 2.18f, 2.18f);

        startButtonGraphics.transform.localScale = new Vector3(2.41f, 2.41f, 2.41f);
        startButtonGraphics2.transform.localScale = new Vector3(2.41f, 2.41f, 2.41f);

	}
	
	// Update is called once per frame
	void Update () {
        // GetKey is true every frame while held, so this reset repeats each frame; it undoes every
        // change the credits click makes.
        if (Input.GetKey(KeyCode.Escape))
        {
            canClickStart = true;
            menuCanvas.SetActive(true);
            creditCanvas.SetActive(false);
            titleScreen.SetActive(true);
            C.SetActive(true);
            S.SetActive(true);
        }


        // Camera.main must exist; when the ray hits nothing, the button graphics keep whatever
        // scale they had last.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {

            if (hit.transform.tag == "NewGame")
            {
                if (canPlay1 == true)
                {
                    canPlay1 = false;

                    if (Input.GetMouseButtonDown(0) && canClickStart == true)
                    {
                        Application.LoadLevel("scene01");
                    }
                }

                startButtonGraphics.transform.localScale = new Vector3(2f, 2f, 2f);
                startButtonGraphics2.transform.localScale = new Vector3(2f, 2f, 2f);


            }

            if (hit.transform.tag != "NewGame")
            {
                canPlay1 = true;

                startButtonGraphics.transform.localScale = new Vector3(2.41f, 2.41f, 2.41f);
                startButtonGraphics2.transform.localScale = new Vector3(2.41f, 2.41f, 2.41f);

            }


            if (hit.transform.tag == "Credits")
            {

                if (Input.GetMouseButtonDown(0))
                {
                    canClickStart = false;
                    menuCanvas.SetActive(false);
                    creditCanvas.SetActive(true);
                    titleScreen.SetActive(false);
                    S.SetActive(false);
                    C.SetActive(false);
                }

                creditsButtonGraphics.transform.localScale = new Vector3(1.68f, 1.68f, 1.68f);
                creditsButtonGraphics2.transform.localScale = new Vector3(1.74f, 1.74f, 1.74f);
            }

            if (hit.transform.tag != "Credits")
            {
                canPlay1 = true;

                creditsButtonGraphics.transform.localScale = new Vector3(2.08f, 2.08f, 2.08f);
                creditsButtonGraphics2.transform.localScale = new Vector3(2.18f, 2.18f, 2.18f);

            }


        }
        
	}

    /// <summary>
    /// Plays the select clip once on the AudioSource that Start fetched, so it must not run before
    /// Start.
    /// </summary>
    public void PlaySelectSound () {

        m_as.clip = m_SelectSound;
        m_as.PlayOneShot(m_SelectSound);

    }


   
}
