/*
 * Holds an inspector-set reference to the game-over panel and defines no behaviour.
 */
using UnityEngine;

public class SOLTEBEXInGameFBButton : MonoBehaviour {
    [SerializeField] private SOLTEBEXGameOverPanel _gameOverPanel;
}
