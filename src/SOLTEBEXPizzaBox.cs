/*
 * Scene singleton reached through getShared; destroy clears the static reference before destroying
 * the GameObject, so getShared returns null afterwards.
 */
using UnityEngine;

public class SOLTEBEXPizzaBox : MonoBehaviour {

	static private SOLTEBEXPizzaBox _shared = null;
	static public SOLTEBEXPizzaBox getShared() {
		return _shared;	
	}
	
	private void Awake() {
		if (_shared != null) {
			Debug.LogError("SOLTEBEXPizzaBox already instanced!");
		}else{
			_shared = this;	
		}	
	}
	
	public void destroy() {
		_shared = null;
		Destroy(gameObject);
	}

}
