/*
 * Panel that reacts to the game board being found or lost and starts or resumes play. Before
 * startGame, it is the screen shown when tracking drops. After startGame clears _useTrackingMenu,
 * a drop shows the pause panel instead, with resume hidden until trackingFound turns it back on.
 * Both tracking handlers do nothing once the game is over. Play resumes into levelRising, which
 * also resumes the level's rise, or straight into play, depending on _levelRaised, which
 * setLevelRisin sets.
 */
using UnityEngine;

public class SOLTEBEXTrackingPanel : SOLTEBEXMenuPanel
{
    private static SOLTEBEXTrackingPanel _shared = null;

    [SerializeField] private UILabel _trackStatusLabel;

    private bool _tracking = false;
    private bool _levelRaised = false;
    private bool _useTrackingMenu = true;

	protected override void Awake() {
		base.Awake();
		_shared = this;
	}

    public static SOLTEBEXTrackingPanel shared
    {
        get
        {
            return _shared;
        }
    }

    public void trackingFound()
    {
        if (SOLTEBEXGameManager.GetShared().isGameOver())
        {
            return;
        }
        _tracking = true;
        _trackStatusLabel.text = "Ready to play";
        SOLTEBEXPausePanel.shared.setTrackingState(true);
        SOLTEBEXPausePanel.shared.setResumeButtonActive(true);
    }

    public void trackingLost()
    {
        if (SOLTEBEXGameManager.GetShared().isGameOver())
        {
            return;
        }
        
        // The rise is paused only while it is still running, that is before setLevelRisin.
        if(SOLTEBEXLevelRising.shared != null && !_levelRaised)
            SOLTEBEXLevelRising.shared.Pause();
        
        _tracking = false;
        SOLTEBEXPlayer.shared.weaponVisible(false);
        SOLTEBEXGameManager.GetShared().setGameMode(GameMode.paused);
        if (_useTrackingMenu)
        {
            SOLTEBEXHudManager.shared.displayMenu(HudMenu.TrackingPanel);
            _trackStatusLabel.text = "Get your game board ready";
        }
        else
        {
            SOLTEBEXHudManager.shared.displayMenu(HudMenu.PausePanel);
            SOLTEBEXPausePanel.shared.setTrackingState(false);
            SOLTEBEXPausePanel.shared.setResumeButtonActive(false);
        }
    }

    public void startGame()
    {
        // From now on, a tracking loss goes to the pause panel instead of this one.
        _useTrackingMenu = false;
        SOLTEBEXPizzaBox pizza = SOLTEBEXPizzaBox.getShared();
        if (pizza != null)
        {
            pizza.destroy();
        }
        SOLTEBEXLevelRising.shared.openHell();
        if (SOLTEBEXTutorialPanel.shared.shootingActive) {
            SOLTEBEXPlayer.shared.weaponVisible(true);
        }
        // Uses the static instance, which Awake set to the latest panel, to hide the tracking
        // screen before the weapon HUD is shown.
        shared.setEnabled(false);
        SOLTEBEXWeaponPanel.shared.setEnabled(true);
        if (!_levelRaised)
        {
            SOLTEBEXGameManager.GetShared().setGameMode(GameMode.levelRising);
            SOLTEBEXLevelRising.shared.Resume();
        }
        else
        {
            SOLTEBEXGameManager.GetShared().setGameMode(GameMode.play);
        }
    }

    public void resumeGame()
    {
        // The weapon shows only when the tutorial gate allows shooting, so a tutorial scene before
        // its shooting stage keeps it hidden.
        if (SOLTEBEXTutorialPanel.shared.shootingActive) {
            SOLTEBEXPlayer.shared.weaponVisible(true);
        }
        SOLTEBEXTutorialPanel.shared.setEnabled(true);
        if (!_levelRaised)
        {
            SOLTEBEXGameManager.GetShared().setGameMode(GameMode.levelRising);
            SOLTEBEXHudManager.shared.displayMenu(HudMenu.HUDPanel);
            SOLTEBEXLevelRising.shared.Resume();
        }
        else
        {
            SOLTEBEXGameManager.GetShared().setGameMode(GameMode.play);
            SOLTEBEXHudManager.shared.displayMenu(HudMenu.HUDPanel);
        }
    }

    public void setLevelRisin()
    {
        _levelRaised = true;
    }

    public bool isTracking()
    {
        return _tracking;
    }
    
    public void home()
    {
        Application.LoadLevel("MainMenu");
    }
}
