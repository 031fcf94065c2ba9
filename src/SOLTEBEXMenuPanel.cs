/*
 * Base class for menu screens. Subclasses override OnPanelEnter and OnPanelExit, and setEnabled
 * switches the UIPanels, colliders and UIButtons on the object and its active children together,
 * so a hidden panel neither draws nor takes clicks.
 */
using UnityEngine;

public class SOLTEBEXMenuPanel : MonoBehaviour {
	
	/// <summary>
	/// Set by OnDestroy so setEnabled does nothing on a destroyed panel; subclasses overriding
	/// Awake or OnDestroy must call the base versions to keep this flag right.
	/// </summary>
	public bool _destroyed = false;
	
	public virtual void OnPanelEnter() {}
	public virtual void OnPanelExit() {}
	
	protected virtual void Awake() { 
		_destroyed = false;
	}
	
	public virtual void OnDestroy() {
		_destroyed = true;
	}
	
	public void setEnabled(bool enabled) {
		//allow early out
		if(_destroyed)
			return;
		
		//panels
		UIPanel panel = GetComponent<UIPanel>();
		if(panel != null)
			panel.enabled = enabled;
		
		// GetComponentsInChildren also returns components on this object itself and, by default,
		// skips inactive children.
		UIPanel[] children = GetComponentsInChildren<UIPanel>();
		for(int i=0; i<children.Length; ++i) {
			children[i].enabled = enabled;
		}
		
		//colliders
		Collider[] colliders = GetComponentsInChildren<Collider>();
		for(int i = 0; i<colliders.Length; ++i) {
			colliders[i].enabled = enabled;
		}
		
		//buttons
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		for(int i=0; i<buttons.Length; ++i) {
			buttons[i].enabled = enabled;
		}
	}
		
}
