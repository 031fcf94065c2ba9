/*
 * When this object hits an object named Target, it reports the seconds since Start and whether
 * this is the first hit.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	public UniWebDemo webViewDemo;
	float startTime;
	bool firstHit=true;
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.name == "Target"){
			webViewDemo.ShowAlertInWebview(Time.time - startTime,firstHit);
			firstHit=false;
		}
	}
}
