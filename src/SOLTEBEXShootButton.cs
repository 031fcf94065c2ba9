/*
 * Fires the player's weapon every frame while pressed, using a static flag that stopShooting can
 * clear.
 */
using UnityEngine;

public class SOLTEBEXShootButton : MonoBehaviour
{
    private static bool _held = false;

    [SerializeField] private SOLTEBEXShootHint _shootHint;

    private void Awake()
    {
        UIEventListener.Get(this.gameObject).onPress += (go, state) => { OnTestPress(state); };
    }

    private void OnTestPress(bool isDown)
    {
        _held = isDown;
    }

    private void Update()
    {
        if (_held)
        {
            // slideIn succeeds only once the hint is fully shown; after that the reference is
            // dropped so later frames skip it.
            if (_shootHint != null && _shootHint.slideIn())
            {
                _shootHint = null;
            }
            SOLTEBEXPlayer.shared.fireWeapon();
        }
    }
    
    public static void stopShooting()
    {
        _held = false;
    }
}
