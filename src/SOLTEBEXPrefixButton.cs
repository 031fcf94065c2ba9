/*
 * Phone-prefix button. On click it passes its child label's text to the first component on
 * _delegateObject that implements IHDAPrefixButtonDelegate, which Start finds once.
 */
using UnityEngine;

public interface IHDAPrefixButtonDelegate {
	void OnPrefixSelected(string prefix);
}

public class SOLTEBEXPrefixButton : MonoBehaviour {
	
	[SerializeField]
	private GameObject _delegateObject = null;
	
	private IHDAPrefixButtonDelegate _delegate = null;
	
	private void Start() {
		foreach(MonoBehaviour behaviour in _delegateObject.GetComponents<MonoBehaviour>()) {
			if(behaviour is IHDAPrefixButtonDelegate) {
				_delegate = (IHDAPrefixButtonDelegate)behaviour;
				break;	
			}
		}
	}
	
	public void OnClick() {
		UILabel label = GetComponentInChildren<UILabel>();
		
		// Clicks before Start, or with no matching component found, are ignored.
		if(_delegate != null) {
			_delegate.OnPrefixSelected(label.text);	
		}
	}
}
