/*
 * On click, moves the main menu on to its map menu.
 */
using UnityEngine;

public class SOLTEBEXContinueButton : MonoBehaviour {
	void OnClick()
	{
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
}
