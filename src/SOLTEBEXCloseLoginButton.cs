/*
 * On click, returns the main menu to its map menu.
 */
using UnityEngine;

public class SOLTEBEXCloseLoginButton : MonoBehaviour {

    private void OnClick()
    {
        SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
    }
}
