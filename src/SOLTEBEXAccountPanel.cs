/*
 * Account menu panel that holds a login subpanel and a signup subpanel and exposes one instance
 * through a static property. setAccountMenu activates this panel, turns both subpanels off, then
 * turns the chosen one on and calls its OnPanelEnter so it can refresh itself. back returns the
 * main menu to its map in scene index 0 and otherwise just hides this panel.
 */
using UnityEngine;

public enum AccountMenu
{
    AccountLogin,
    AccountSignup
}

public class SOLTEBEXAccountPanel : SOLTEBEXMenuPanel
{
    private static SOLTEBEXAccountPanel _shared = null;

    [SerializeField] private SOLTEBEXMenuPanel _loginPanel;
    [SerializeField] private SOLTEBEXMenuPanel _signupPanel;

    public static SOLTEBEXAccountPanel shared
    {
        get
        {
            return _shared;
        }
    }

	protected override void Awake() {
		base.Awake();

		// A duplicate returns before taking the static.
		if (_shared != null)
        {
            Debug.LogError("There can only be one instance of the SOLTEBEXHellAPIPanel.");
            return;
        }

        _shared = this;
	}

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Only the registered instance clears the static, so destroying a rejected duplicate
        // leaves the live panel reachable.
        if (_shared == this) _shared = null;
    }

    public void Init()
    {
        // Reassigns the static unconditionally, replacing whatever Awake registered.
        _shared = this;
    }

    public void setAccountMenu(AccountMenu menu)
    {
        gameObject.SetActive(true);
        // Both subpanels are reset first so only the chosen one ends up active after the switch.
        _loginPanel.setEnabled(false);
        _signupPanel.setEnabled(false);
        _loginPanel.gameObject.SetActive(false);
        _signupPanel.gameObject.SetActive(false);

        SOLTEBEXMenuPanel panel = null;
        switch (menu)
        {
            case AccountMenu.AccountLogin:
                panel = _loginPanel;
                break;
            case AccountMenu.AccountSignup:
                panel = _signupPanel;
                break;
        }
        panel.gameObject.SetActive(true);
        panel.setEnabled(true);
        panel.OnPanelEnter();
    }

    public void back()
    {
        if (Application.loadedLevel == 0)
        {
            SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    
    public void login()
    {
    }
    
    public void submit()
    {
    }
}   
