/*
 * On click, starts the game only while the tracking panel reports tracking.
 */
using UnityEngine;

public class SOLTEBEXStartGameButton : MonoBehaviour
{
    void OnClick()
    {
        if (SOLTEBEXTrackingPanel.shared.isTracking())
        {
            SOLTEBEXTrackingPanel.shared.startGame();
        }
    }
}
