using UnityEngine;
using System.Collections;

public class DestroySecs : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitAndDestroy());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator WaitAndDestroy()
    {
        // Removes this object two seconds after Start.
        yield return new WaitForSeconds(2f);

        Destroy(this.gameObject);
    }
}
