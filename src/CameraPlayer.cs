using UnityEngine;

public class CameraPlayer : MonoBehaviour {

    private AudioSource m_AudioSource;

    public AudioClip m_Music;
    public AudioClip m_PowerUpMusic;

	// Use this for initialization
	void Start () {

        m_AudioSource = GetComponent<AudioSource>();

	}

    public void PlayMusic()
    {
        m_AudioSource.clip = m_Music;
        m_AudioSource.loop = true;
        m_AudioSource.Play();
    }

    public void PlayPowerUp()
    {
        // Plays in place of the music until PlayMusic is called again.
        m_AudioSource.clip = m_PowerUpMusic;
        m_AudioSource.loop = true;
        m_AudioSource.Play();
    }

}
