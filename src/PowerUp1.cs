/*
 * Holds the power-up and coin clips and plays them on one AudioSource; each call switches the
 * source to its clip and restarts it.
 */
using UnityEngine;

public class PowerUp1 : MonoBehaviour {

    private AudioSource m_AS;

    public AudioClip m_PowerUp1;
    public AudioClip m_PowerUpEnd;
    public AudioClip m_PowerUp2End;
    public AudioClip m_Coin;
    public AudioClip m_Coin2;
    public AudioClip m_Coin3;

	// Use this for initialization
	void Start () {

        m_AS = GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void PlayPowerUpSound()
    {
        m_AS.clip = m_PowerUp1;
        m_AS.Play();
    }

    /// <summary>
    /// Plays the m_PowerUp2End clip; PlayerMovement calls it on the PowerUp1 pickup and calls
    /// PlayPowerUpSound on the PowerUp2 pickup.
    /// </summary>
    public void PlayPowerUp2Sound()
    {
        m_AS.clip = m_PowerUp2End;
        m_AS.Play();
    }

    public void PlayPowerUpEnd()
    {
        m_AS.clip = m_PowerUpEnd;
        m_AS.Play();
    }

    public void PlayCoin()
    {
        // Integer Random.Range excludes its upper bound, so i is 1, 2 or 3, and each value picks
        // one coin clip with equal chance.
        int i = Random.Range(1, 4);

        switch (i)
        {

            case 1:
                m_AS.clip = m_Coin;
                m_AS.Play();
                break;

            case 2:
                m_AS.clip = m_Coin2;
                m_AS.Play();
                break;

            case 3:
                m_AS.clip = m_Coin3;
                m_AS.Play();
                break;

        }

    }

}
