using UnityEngine;

public class DestroyIfNoCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Only hides the renderer; the object itself stays in the scene.
        if (!GetComponent<Collider>().enabled)
        {
            GetComponent<Renderer>().enabled = false;
        }
	}
}
