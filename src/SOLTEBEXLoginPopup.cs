/*
 * Singleton popup for account actions, shown by the map and level panels. refresh shows login,
 * sign-up and continue when SOLTEBEXAccount.currentUser is null, and only logout otherwise. Login
 * and sign-up route to the account panel, switching the main menu to it only when scene index 0 is
 * loaded.
 */
using UnityEngine;

public class SOLTEBEXLoginPopup : SOLTEBEXMenuPanel {

	static private SOLTEBEXLoginPopup _shared = null;
	static public SOLTEBEXLoginPopup shared { get  { return _shared; } }
	
	[SerializeField]
	private GameObject _loginButton = null;
	[SerializeField]
	private GameObject _signupButton = null;
	[SerializeField]
	private GameObject _logoutButton = null;
	[SerializeField]
	private GameObject _continueButton = null;
	
	/// <summary>
	/// Clears the static reference so a destroyed popup is no longer returned by shared.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy ();
		_shared = null;
	}

	/// <summary>
	/// A second instance only logs and leaves the first as shared, although Init can overwrite it
	/// unconditionally.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		
		if (_shared != null) {
			Debug.Log("There can only be one login popup in the scene");
		}else{
			_shared = this;
		}
	}
	
	public void Init() {
		_shared = this;
	}
	
	/// <summary>
	/// The GameObject is activated before setEnabled, whose GetComponentsInChildren calls skip
	/// inactive objects by default. refresh reads currentUser, which can load the saved user from
	/// file.
	/// </summary>
	public void setShowPopup(bool show) {
		gameObject.SetActive(show);
		setEnabled(show);
		refresh();
	}
	
	public void refresh() {
		if(SOLTEBEXAccount.currentUser != null) {
			_loginButton.SetActive(false);
			_signupButton.SetActive(false);
			_continueButton.SetActive(false);
			_logoutButton.SetActive(true);
		} else {
			_loginButton.SetActive(true);
			_signupButton.SetActive(true);
			_continueButton.SetActive(true);
			_logoutButton.SetActive(false);
		}
		
	}
	
	//close button
	public void close() {
		setShowPopup(false);
	}
	
	//signup button
	public void create() {
		// In other scenes only the account panel's sub-menu is set, without switching the main
		// menu.
		if(Application.loadedLevel == 0) {
			SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuAccount);
		}
		SOLTEBEXAccountPanel.shared.setAccountMenu(AccountMenu.AccountSignup);
		setShowPopup(false);
	}
	
	//login button
	public void login() {
		if(Application.loadedLevel == 0) {
			SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuAccount);
		}
		SOLTEBEXAccountPanel.shared.setAccountMenu(AccountMenu.AccountLogin);
		setShowPopup(false);
	}
	
	/// <summary>
	/// Deletes the saved user, then refresh shows the logged-out buttons before the popup hides.
	/// </summary>
	public void logout() {
		SOLTEBEXAccount.AccountLogout();
		refresh();
		close();
	}

}
