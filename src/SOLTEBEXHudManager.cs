/*
 * Switches the in-game HUD between four menu panels through a shared singleton. Start activates
 * all five panel objects, including the tutorial, and enables the tracking panel without recording
 * it as the current panel. displayMenu disables the four switchable panels and lets the previous
 * current panel run OnPanelExit. It then enables the requested panel and calls its OnPanelEnter;
 * the tutorial panel is never touched by it.
 */
using UnityEngine;
using System.Collections.Generic;
 
public enum HudMenu
{
    GameOverPanel,
    HUDPanel,
    PausePanel,
    TrackingPanel
}
 
public class SOLTEBEXHudManager : MonoBehaviour 
{
    [SerializeField] SOLTEBEXMenuPanel _gameOverPanel;
    [SerializeField] SOLTEBEXMenuPanel _hudPanel;
    [SerializeField] SOLTEBEXMenuPanel _pausePanel;
    [SerializeField] SOLTEBEXMenuPanel _trackingPanel;
    [SerializeField] SOLTEBEXMenuPanel _tutorialPanel;
    
    private SOLTEBEXMenuPanel _currentPanel;
    
    List<SOLTEBEXMenuPanel> _menuList;
    
    static private SOLTEBEXHudManager _shared = null;
    
    static public SOLTEBEXHudManager shared
    {
        get {
            return _shared;
        }
    }
	
	// Use this for initialization
	void Awake () 
    {
        _shared = this;
    }
    
    void Start () 
    {
        _gameOverPanel.gameObject.SetActive(true);
        _hudPanel.gameObject.SetActive(true);
        _pausePanel.gameObject.SetActive(true);
        _trackingPanel.gameObject.SetActive(true);
        _tutorialPanel.gameObject.SetActive(true);
        
        _trackingPanel.setEnabled(true);
        
    }
	
    public void displayMenu(HudMenu hudMenu) 
    {
        _gameOverPanel.setEnabled(false);
        _hudPanel.setEnabled(false);
        _pausePanel.setEnabled(false);
        _trackingPanel.setEnabled(false);
        
        // Null on the first call, so no exit callback runs then, not even for the tracking panel
        // that Start enabled.
        if (_currentPanel != null) 
        {
            _currentPanel.OnPanelExit();
        }
        
        switch (hudMenu) 
        {
            case HudMenu.GameOverPanel:
                _currentPanel = _gameOverPanel;
                break;
                
            case HudMenu.HUDPanel:
                _currentPanel = _hudPanel;
                break;
                
            case HudMenu.PausePanel:
                _currentPanel = _pausePanel;
                break;
                
            case HudMenu.TrackingPanel:
                _currentPanel = _trackingPanel;
                break;
        }
        
        _currentPanel.setEnabled(true);
        _currentPanel.OnPanelEnter();
    }
}
