/*
 * Sign-up form that checks name, email, phone and password in that order, shows only the first
 * failure in red, then sends the values to SOLTEBEXAccount.AccountSubmit. On success the fields
 * are cleared and the map appears after two seconds; on failure the server's message is shown. The
 * phone prefix comes from the prefix popup, which calls OnPopupClosed to copy its choice onto the
 * prefix button's label, and that label text is what gets submitted.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class SOLTEBEXSignupPanel : SOLTEBEXMenuPanel, IHDAPrefixPopupDelegate {
	
	[SerializeField]
	private UIButton _buttonPrefix = null;
	[SerializeField]
	private UIInput _inputName = null;
	[SerializeField]
	private UIInput _inputPhone = null;
	[SerializeField]
	private UIInput _inputEmail = null;
	[SerializeField]
	private UIInput _inputPass = null;
	[SerializeField]
	private UIInput _inputConf = null;
	[SerializeField]
	private UIToggle _inputSubscribe = null;
	[SerializeField]
	private UILabel _labelResult = null;
	
	/// <summary>
	/// Runs on any popup close, so closing without a choice rewrites the label with the previous
	/// selection, or empty if none was made.
	/// </summary>
	void IHDAPrefixPopupDelegate.OnPopupClosed () {
		string prefix = SOLTEBEXPrefixPopup.GetShared().getSelectedPrefix();
		UILabel label = _buttonPrefix.GetComponentInChildren<UILabel>();
		label.text = prefix;
	}
	
	public SOLTEBEXAccount getAccount() {

        return null;
	}
	
	public void signup() {
		//Regex to check for valid email
		Regex rgx = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
		Match check = rgx.Match(_inputEmail.value);
		
		UILabel prefix = _buttonPrefix.GetComponentInChildren<UILabel>();
		
		//validate fields
		string error = null;
		if(_inputName.value.Length == 0) {
			error = "Must specify your name";
		} else if(check.Success == false) {
				error = "Email specified is invalid";	
		} else if(_inputPhone.value.Length + prefix.text.Length < 9) {
			error = "Phone number specified is invalid";
		} else if(_inputPass.value.Length < 6) {
			error = "Password must be 6 characters long";	
		} else if(_inputPass.value != _inputConf.value) {
			error = "The two passwords don't match";	
		}
		
		if(error != null) {
			displayError(error);
			return;	
		}
		
		_labelResult.color = Color.green;
		_labelResult.text = "Contacting JalmeDor...";
	
		//Submit info
		//First create mutable account
		SOLTEBEXMutableAccount account = new SOLTEBEXMutableAccount();
		UILabel prefixLabel = _buttonPrefix.GetComponentInChildren<UILabel>();
		account.name = _inputName.value;
		account.email = _inputEmail.value;
		account.phonePrefix = prefixLabel.text;
		account.phone = _inputPhone.value;
		// The checkbox state is sent as the subscription flag.
		account.subscribe = _inputSubscribe.value;
		account.pass = _inputPass.value;
		
		//Pass request to server
		SOLTEBEXAccount.AccountSubmit(account, (HTTPRequest req, HTTPResponse response) => {
			_inputName.value = string.Empty;
			_inputPhone.value = string.Empty;
			_inputEmail.value = string.Empty;
			_inputPass.value = string.Empty;
			_inputConf.value = string.Empty;
			_inputSubscribe.value = false;
			_labelResult.color = Color.green;
			_labelResult.text = "Account Created Successfully.";
			// The coroutine waits two seconds so the success message stays visible before
			// hidePanel switches to the map.
			StartCoroutine(hidePanel());
		}, (HTTPRequest req, HTTPResponse response) => {
			displayError(response.message);
		});
	}
	
	public void back() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
	
	/// <summary>
	/// Opening the popup leads, once it closes, to OnPopupClosed updating the prefix label.
	/// </summary>
	public void prefix() {
		SOLTEBEXPrefixPopup.GetShared().setShowPanel(true);
	}
	
	private IEnumerator hidePanel() {
		yield return new WaitForSeconds(2);
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
	
	private void displayError(string error) {
		_labelResult.color = Color.red;
		_labelResult.text = error;
	}
}
