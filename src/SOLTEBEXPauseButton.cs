/*
 * On click, pauses play, hides the weapon and the tutorial panel, and clears the static hold flag
 * so firing stops.
 */
using UnityEngine;

public class SOLTEBEXPauseButton : MonoBehaviour {
    void OnClick()
    {
        SOLTEBEXPlayer.shared.weaponVisible(false);
        SOLTEBEXGameManager.GetShared().setGameMode(GameMode.paused);
        SOLTEBEXHudManager.shared.displayMenu(HudMenu.PausePanel);
        SOLTEBEXTutorialPanel.shared.setEnabled(false);
        SOLTEBEXShootButton.stopShooting();
    }
}
