/*
 * On click, switches the main menu to its instructions menu.
 */
using UnityEngine;

public class SOLTEBEXInstructionsButton : MonoBehaviour {
	void OnClick()
	{
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuInstructions);
	}
}
