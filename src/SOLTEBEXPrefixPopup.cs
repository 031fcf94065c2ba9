/*
 * Phone-prefix picker popup, a singleton reached through GetShared. Prefix buttons report their
 * label through OnPrefixSelected; the popup stores it, hides, and notifies its
 * IHDAPrefixPopupDelegate, which then reads getSelectedPrefix. Closing without a choice notifies
 * the delegate too, leaving the last stored prefix in place.
 */
using UnityEngine;

public interface IHDAPrefixPopupDelegate {
	void OnPopupClosed();
}

public class SOLTEBEXPrefixPopup : SOLTEBEXMenuPanel, IHDAPrefixButtonDelegate {
	
	static private SOLTEBEXPrefixPopup _shared = null;
	
	[SerializeField]
	private GameObject _delegateObject = null;
	
	private IHDAPrefixPopupDelegate _delegate = null;
	/// <summary>
	/// Empty until a prefix is picked, and kept across later openings.
	/// </summary>
	private string _selectedPrefix = string.Empty;
	
	protected override void Awake() {
		base.Awake();
		
		if (_shared != null) {
			Debug.Log("There should only be one prefix popup");
		}else{
			_shared = this;	
		}	
	}
	
	private void Start() {
		foreach(MonoBehaviour behaviour in _delegateObject.GetComponents<MonoBehaviour>()) {
			if(behaviour is IHDAPrefixPopupDelegate) {
				_delegate = (IHDAPrefixPopupDelegate)behaviour;
				break;	
			}
		}
	}
	
	/// <summary>
	/// Only hiding notifies the delegate; showing just enables the panel.
	/// </summary>
	public void setShowPanel(bool show) {
		setEnabled(show);
		if(_delegate != null && show == false) {
			_delegate.OnPopupClosed();	
		}
	}
	
	//close button
	public void close() {
		setShowPanel(false);
	}
	
	public void OnPrefixSelected(string prefix) {
		_selectedPrefix = prefix;
		setShowPanel(false);
	}
	
	public string getSelectedPrefix() {
		return _selectedPrefix;
	}
	
	static public SOLTEBEXPrefixPopup GetShared() {
		return _shared;	
	}
}
