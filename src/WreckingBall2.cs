/*
 * Handles collisions for a ball with no turbo logic. OnCollisionEnter picks a coroutine by tag,
 * and each coroutine freezes time briefly, hides the hit object, scores it and scatters random
 * debris prefabs. Trees score here, building hits give no coin sound or dollar particles, shakes
 * are small, and either power-up can drop from any tree. PowerUpBig is a coroutine that grows and
 * slows the ball for 20 seconds before reverting. The coroutines read the hit from colObj, so the
 * handler sets it before starting them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WreckingBall2 : MonoBehaviour
{
    /// <summary>
    /// A single source plays all clips, and each Play replaces whatever clip was sounding.
    /// </summary>
    private AudioSource m_AudioSource;
    public AudioClip m_HitSound;
    public AudioClip m_ExplosionSound;
    public AudioClip m_CarHitSound;
    public AudioClip m_BuildingExplosionSound;
    public GameObject[] breakPieces;
    public GameObject[] buildingPieces;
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
    public GameObject speedParticles;
    private PlayerMovement playerMov;
    public GameObject quadFar;
    public GameObject quadClose;
    public GameObject shield;

    /// <summary>
    /// GameObject.Find matches exact names and returns null when nothing matches, so a renamed
    /// object makes the chained GetComponent call throw.
    /// </summary>
    void Start()
    {
        playerMov = GameObject.Find("Player").GetComponent<PlayerMovement>();
        powerUps = GameObject.Find("PowerUps").GetComponent<PowerUp1>();
        rg = GetComponent<Rigidbody>();
        scoreScript = GameObject.Find("Canvas").GetComponent<Score>();
        m_AudioSource = GetComponent<AudioSource>();
        camShake = GameObject.Find("Main Camera").GetComponent<CameraShake>();
        camScript = GameObject.Find("Main Camera").GetComponent<CameraPlayer>();
    }
    void Update()
    {
        
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Tree")
        {
            // The roll is 1 to 12 because the integer upper bound is excluded. A 1 drops the big
            // power-up and a 2 the speed power-up, each with a one-in-twelve chance.
            int randomIndex = UnityEngine.Random.RandomRange(1, 13);
            if (randomIndex == 1)
            {
                Instantiate(powerUpBig, col.transform.position, Quaternion.identity);
            }
            if (randomIndex == 2)
            {
                Instantiate(powerUpSpeed, col.transform.position, Quaternion.identity);
            }
            camShake.ShakeSmall();
            treeCol = col.contacts[0].point;

            // The collider goes off at once so the object cannot register a second hit during its
            // pause.
            col.collider.enabled = false;
            colPos = col.transform;
            colObj = col.gameObject;
            // The white emission marks the hit object until the coroutine hides it.
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(Pause(0.05f));
            Debug.Log("Tree!");
        }

        if (col.gameObject.tag == "Building1")
        {
            col.collider.enabled = false;
            camShake.ShakeSmall();
            colPos = col.transform;
            colObj = col.gameObject;
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding(0.05f));
            Debug.Log("Building!");
        }

        if (col.gameObject.tag == "Building2")
        {
            col.collider.enabled = false;
            camShake.ShakeSmall();
            colPos = col.transform;
            colObj = col.gameObject;
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding2(0.05f));
            Debug.Log("Building2!");
        }

        if (col.gameObject.tag == "Building3")
        {
            col.collider.enabled = false;
            camShake.ShakeSmall();
            colPos = col.transform;
            colObj = col.gameObject;
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding3(0.05f));
            Debug.Log("Building3!");
        }

        if (col.gameObject.tag == "Building4")
        {
            col.collider.enabled = false;
            camShake.ShakeSmall();
            colPos = col.transform;
            colObj = col.gameObject;
            colObj.gameObject.GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
            StartCoroutine(PauseBuilding4(0.05f));
            Debug.Log("Building4!");
        }
    }

    /// <summary>
    /// Stops game time for 0.05 seconds of real time, then hides the tree, plays the explosion,
    /// scores a tree and spawns 10 random break pieces at its position.
    /// </summary>
    public IEnumerator Pause(float p)
    {
        // Kept for after the pause: a hit in the pause sets colObj and colPos anew.
        GameObject hitObj = colObj;
        PlayHitSound();
        // Scaled time stands still at timeScale 0, so the wait polls realtimeSinceStartup and
        // yields one frame per check.
        Time.timeScale = 0.0f;
        var pauseEndTime = Time.realtimeSinceStartup + 0.05f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        Time.timeScale = 1;
        hitObj.GetComponent<Renderer>().enabled = false;
        int j = 0;
        PlayExplosionSound();

        scoreScript.AddScore("Tree");

        while (j < 10)
        {
            // The index runs from 0 to Length - 1. On an empty breakPieces array, Range returns 0
            // and the lookup throws.
            int randomBreakPiece = UnityEngine.Random.Range(0, breakPieces.Length);
            Instantiate(breakPieces[randomBreakPiece], hitObj.transform.position, Quaternion.identity);
            j++;
        }

    }

    /// <summary>
    /// Freezes for 0.1 seconds, then adds one building score and one unit of time and spawns 25
    /// pieces from buildingPieces.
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
    /// Like PauseBuilding, with debris from building2Pieces.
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
    /// Like PauseBuilding, with debris from building3Pieces.
    /// </summary>
    IEnumerator PauseBuilding3(float p)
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
    /// Like PauseBuilding but spawns only 10 pieces, from building4Pieces.
    /// </summary>
    IEnumerator PauseBuilding4(float p)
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

    public void PlayHitSound()
    {
        m_AudioSource.clip = m_HitSound;
        m_AudioSource.Play();
    }

    void PlayExplosionSound()
    {
        m_AudioSource.clip = m_ExplosionSound;
        m_AudioSource.Play();

    }

    void PlayBuildingExplosionSound()
    {
        m_AudioSource.clip = m_BuildingExplosionSound;
        m_AudioSource.Play();

    }

    /// <summary>
    /// A kinematic rigidbody is not moved by forces or collisions until StartK sets it back.
    /// </summary>
    public void Stop()
    {
        rg.isKinematic = true;
    }

    public void StartK()
    {
        rg.isKinematic = false;
    }

    /// <summary>
    /// Must be run with StartCoroutine, because calling it directly only creates the iterator and
    /// changes nothing. It sets scale 1.3, drag 1 and mass 10, waits 20 seconds, then restores
    /// scale 0.8 and drag 1.5 while mass stays at 10.
    /// </summary>
    public IEnumerator PowerUpBig()
    {
        transform.Translate(new Vector3(0, 0.5f, 0), Space.Self);
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        rg.drag = 1;
        rg.mass = 10;
        camScript.PlayPowerUp();
        // WaitForSeconds counts scaled time, so every hit pause at timeScale 0 lengthens the
        // power-up by that pause.
        yield return new WaitForSeconds(20);
        powerUps.PlayPowerUpEnd();
        camScript.PlayMusic();
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        rg.drag = 1.5f;
        rg.mass = 10;
    }
}
