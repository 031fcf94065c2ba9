/*
 * Weapon switch button that asks the player, as IWeaponSelector, to change weapon in its
 * configured direction. On the first accepted switch it also lets the shoot hint slide away.
 */
using UnityEngine;

public class SOLTEBEXWeaponButton : MonoBehaviour {
    [SerializeField] WeaponSelectDirection _direction = WeaponSelectDirection.WeaponSelectDirectionLeft;
    [SerializeField] SOLTEBEXShootHint _shootHint;
    IWeaponSelector _delegate;
	// Use this for initialization
	void Start () {
        _delegate = SOLTEBEXPlayer.shared;
    }

    void OnClick()
    {
        // In scene index 4, switching stays locked until the tutorial reaches its WEAPONS stage.
        if (Application.loadedLevel == 4 && SOLTEBEXTutorialPanel.shared.stage < SOLTEBEXTutorialPanel.TutorialStage.WEAPONS)
        {
            return;
        }
        if (_delegate != null)
        {
            _delegate.OnWeaponSelect(_direction);
            if (_shootHint != null && _shootHint.slideInWeaponChange())
            {
                _shootHint = null;
            }
        }
        else
        {
            Debug.LogWarning("SOLTEBEXWeaponButton could not find IWeaponSelector");
        }
    }
}
