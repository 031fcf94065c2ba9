/*
 * Scene singleton that owns the menu pages and popups and shows one page at a time. Start
 * activates every panel's GameObject, disables the two popups, shows the map and starts Facebook
 * initialisation. displayMenu disables all five pages, calls OnPanelExit on the previous page,
 * then enables the new page and calls its OnPanelEnter. The popups are shown and hidden by their
 * own code, not by displayMenu.
 */
using UnityEngine;

public enum Menu {
	MenuMap,
	MenuTerms,
	MenuLevel,
	MenuAccount,
	MenuInstructions
}

public class SOLTEBEXMainMenu : MonoBehaviour {
	
	static private SOLTEBEXMainMenu _shared = null;
	static public SOLTEBEXMainMenu shared { get { return _shared; } }
	
	[SerializeField]
	private SOLTEBEXMenuPanel _mapPanel = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _levelPanel = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _termsPanel = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _accountPanel = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _instructionsPanel = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _loginPopup = null;
	[SerializeField]
	private SOLTEBEXMenuPanel _prefixPopup = null;
	
	private SOLTEBEXMenuPanel _currentPanel = null;
	
	/// <summary>
	/// A second instance logs an error and leaves the first as shared.
	/// </summary>
	private void Awake() {
		if (_shared != null) {
			Debug.LogError("There can only be one instance of the SOLTEBEXMainMenu!");
		}else{
			_shared = this;	
		}
	}
	
	/// <summary>
	/// Activating every GameObject first lets setEnabled reach the children of each panel; the
	/// popups are then disabled so only the map page takes input.
	/// </summary>
	private void Start() {
		_mapPanel.gameObject.SetActive(true);
		_levelPanel.gameObject.SetActive(true);
		_termsPanel.gameObject.SetActive(true);
		_accountPanel.gameObject.SetActive(true);
		_instructionsPanel.gameObject.SetActive(true);
		_loginPopup.gameObject.SetActive(true);
		_prefixPopup.gameObject.SetActive(true);
		
		_loginPopup.setEnabled(false);
		_prefixPopup.setEnabled(false);
		displayMenu(Menu.MenuMap);
		FB.Init(InitComplete);
	}	
	
	private void InitComplete() {
		Debug.Log("Facebook Initialized");
	}

	/// <summary>
	/// Exit runs after every page is disabled and before the new page is picked; on the first call
	/// there is no previous page. An unmatched value keeps the previous page, which is then
	/// re-enabled and entered again.
	/// </summary>
	public void displayMenu(Menu menu) {
		
		_mapPanel.setEnabled(false);
		_levelPanel.setEnabled(false);
		_termsPanel.setEnabled(false);
		_accountPanel.setEnabled(false);
		_instructionsPanel.setEnabled(false);
		
		if(_currentPanel != null) {
			_currentPanel.OnPanelExit();	
		}
		
		switch(menu) {
			case Menu.MenuMap: _currentPanel = _mapPanel; break;
			case Menu.MenuTerms: _currentPanel = _termsPanel; break;
			case Menu.MenuLevel: _currentPanel = _levelPanel; break;
			case Menu.MenuAccount: _currentPanel = _accountPanel; break;
			case Menu.MenuInstructions: _currentPanel = _instructionsPanel; break;
		}
			
		_currentPanel.setEnabled(true);
		_currentPanel.OnPanelEnter();
	}

}
