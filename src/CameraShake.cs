using UnityEngine;

public class CameraShake : MonoBehaviour {

    private Vector3 m_restPosition;
    private float m_shakeTime;
    private float m_strength;

	// Use this for initialization
	void Start () {

        m_restPosition = transform.localPosition;

	}
	
	// Update is called once per frame
	void Update () {

        if (m_shakeTime > 0f)
        {
            m_shakeTime -= Time.deltaTime;
            transform.localPosition = m_restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_strength;

            // When the shake is over the camera stands where it stood before.
            if (m_shakeTime <= 0f)
            {
                transform.localPosition = m_restPosition;
            }
        }

	}

    public void ShakeSmall()
    {
        StartShake(0.1f, 0.2f);
    }

    public void Shake()
    {
        StartShake(0.2f, 0.3f);
    }

    public void ShakeBig()
    {
        StartShake(0.4f, 0.4f);
    }

    public void ShakeBiggest()
    {
        StartShake(0.8f, 0.6f);
    }

    private void StartShake(float strength, float time)
    {
        m_strength = strength;
        m_shakeTime = time;
    }

}
