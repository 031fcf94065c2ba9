/*
 * Pause menu panel; the instance whose Awake ran last becomes the static shared one. The tracking
 * panel sets its label to the found or lost string and shows or hides the resume button. resume
 * hands back to SOLTEBEXTrackingPanel.resumeGame, home loads the MainMenu scene, and restart
 * reloads the current scene by name.
 */
using UnityEngine;

public class SOLTEBEXPausePanel : SOLTEBEXMenuPanel
{
    private static SOLTEBEXPausePanel _shared = null;

    [SerializeField] private UILabel _trackingLabel;
    [SerializeField] private GameObject _resumeButton;
    [SerializeField] private string _lostTrackingString = "Get your pizza box ready!";
    [SerializeField] private string _foundTrackingString = "Found pizza box!";
	
	protected override void Awake() {
		base.Awake();
		_shared = this; 
	}
    
    public static SOLTEBEXPausePanel shared
    {
        get
        {
            return _shared;
        }
    }

    public void setTrackingState(bool state)
    {
        if (state)
        {
            _trackingLabel.text = _foundTrackingString;
        }
        else
        {
            _trackingLabel.text = _lostTrackingString;
        }
    }
    
    public void setResumeButtonActive(bool state)
    {
        // Optional; with no button assigned the call does nothing.
        if (_resumeButton != null)
        {
            _resumeButton.SetActive(state);
        }
    }
    
    public void resume()
    {
        SOLTEBEXTrackingPanel.shared.resumeGame();
    }
    
    public void home()
    {
        Application.LoadLevel("MainMenu");
    }
    
    public void restart()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
}
