/*
 * Slides the object 100 units along its local up over 10 s, then destroys it.
 */
using UnityEngine;

public class WhiteWaterWave : MonoBehaviour {
	
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0,100,0), "time", 10.0F, "easetype", "linear", "oncomplete", "DestroySelf"));
	}
	
	void Update () {
	}
	
	void DestroySelf () {
		Destroy(gameObject);
	}
}
