/*
 * On click, loads Level1, Level2 or Level3 according to the inspector-set _restartLevel; any other
 * value does nothing.
 */
using UnityEngine;

public class SOLTEBEXGameOverRestartButton : MonoBehaviour {
    [SerializeField] int _restartLevel;
	private void OnClick () 
    {
        switch (_restartLevel)
        {
            case 1:
                Application.LoadLevel ("Level1");
                break;
            case 2:
                Application.LoadLevel ("Level2");
                break;
            case 3:
                Application.LoadLevel ("Level3");
                break;
        }
	}
}
