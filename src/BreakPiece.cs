/*
 * Throws a debris piece away from the wrecking ball's stored collision vector with a random push
 * and spin when it spawns, then destroys it after five seconds.
 */
using UnityEngine;
using System.Collections;

public class BreakPiece : MonoBehaviour {

    private Rigidbody rg;       
    private Collider col;
    private Vector3 treeCol;
    private WreckingBall wreckScript;
	
	void Start () {

        rg = GetComponent<Rigidbody>();

        wreckScript = GameObject.Find("wreckingball").GetComponent<WreckingBall>();
        treeCol = wreckScript.treeCol;

        // Integer Random.Range excludes its upper bound, so each factor is 1 or 2: impulses of 2.7
        // or 5.4, torque 2.5 or 5.
        rg.AddForce(-treeCol * Random.Range(1, 3) * 2.7f, ForceMode.Impulse);
        rg.AddForce(new Vector3(1f, 0f, 0f) * Random.Range(1, 3) * 2.7f, ForceMode.Impulse);
        rg.AddTorque(new Vector3(1f, 1f, 0f) * Random.Range(1, 3) * 2.5f, ForceMode.Impulse);

        StartCoroutine(WaitAndDestroy());
	}
	
	void Update () {
	

	}

    IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(5f);

        Destroy(this.gameObject);
    }

    
}
