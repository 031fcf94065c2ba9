/*
 * Login panel that validates the typed email and password locally, then calls
 * SOLTEBEXAccount.AccountLogin and reacts through its success and failure callbacks. refresh
 * switches between the input fields and a current-user label based on SOLTEBEXAccount.currentUser,
 * and relabels the button Login or Logout. Because refresh clears the result label, every status
 * message is written after it. A successful login returns to the map menu two seconds later via a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class SOLTEBEXLoginPanel : SOLTEBEXMenuPanel {
	
	[SerializeField] private UIInput _inputEmail;
	[SerializeField] private UIInput _inputPassword;
	[SerializeField] private UILabel _labelResult;
	[SerializeField] private UILabel _labelUsername;
	[SerializeField] private UIButton _buttonLogin;
	
	// Use this for initialization
	void Start () {
		_inputEmail.activeTextColor = Color.black;
		_inputPassword.activeTextColor = Color.black;
	}
	
	public override void OnPanelEnter() {
		refresh ();
	}
	
	private void refresh() {
		
		SOLTEBEXAccount user = SOLTEBEXAccount.currentUser;
		bool isLoggedIn = user != null;
		
		_inputEmail.gameObject.SetActive (!isLoggedIn);
		_inputPassword.gameObject.SetActive (!isLoggedIn);
		_labelUsername.gameObject.SetActive (isLoggedIn);
		
		if (isLoggedIn) {
			_labelUsername.text = "Current User \n" + SOLTEBEXAccount.currentUser.firstname;
			if (_buttonLogin != null) {
				UILabel l = _buttonLogin.GetComponentInChildren<UILabel>();
				if (l != null) {
					l.text = "Logout";	
				}
			}
		} else {
			_labelUsername.text = string.Empty;
			if (_buttonLogin != null) {
				UILabel l = _buttonLogin.GetComponentInChildren<UILabel>();
				if (l != null) {
					l.text = "Login";	
				}
			}
		}
		
		message (string.Empty);
	}
	
	/// <summary>
	/// Bound to the single login/logout button; the action depends on SOLTEBEXAccount.currentUser at
	/// click time.
	/// </summary>
	public void submit() {
		if (SOLTEBEXAccount.currentUser != null) {
			logout ();
		} else {
			login ();
		}
	}
	
	private void login() {
		string email = _inputEmail.value;
		string password = _inputPassword.value;
		
		Regex emailRegex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
		Match match = emailRegex.Match (email);
		
		string error = null;
		if (!match.Success) {
			error = "Email specified is invalid";	
		} else if (password.Length < 6) {
			error = "Password must be 6 characters long";
		}
		
		if (error != null) {
			this.error(error);
			return;
		}
		
		message ("Contacting Ember Oven...");
		
		SOLTEBEXAccount.AccountLogin(email, password, (request, response) => {
			_inputEmail.value = string.Empty;
			_inputPassword.value = string.Empty;
			refresh();
			message ("Login Successful");
			
			// Runs on this MonoBehaviour, so it stops if the panel's object is deactivated before
			// the two seconds pass.
			StartCoroutine(hidePanel());
			
			SOLTEBEXFlurryAnalytics analytics = SOLTEBEXFlurryAnalytics.GetShared();
			analytics.logEvent(FlurryEvent.FlurryAPILogin);
		}, (request, response) => {
			this.error (response.message);
		});
	}
	
	private void logout() {
		SOLTEBEXAccount.AccountLogout ();
		refresh ();
		message ("Logout Successful");
	}
	
	private IEnumerator hidePanel () {
		yield return new WaitForSeconds(2f);
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
	
	private void error(string error) {
		// Shows a fixed failure text in red, whatever text is passed in.
		_labelResult.text = "Invalid username or password.";
		_labelResult.color = Color.red;
	}
	
	private void message(string message) {
		_labelResult.text = message;
		_labelResult.color = Color.green;
	}
}
