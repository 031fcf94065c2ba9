/*
 * Terms screen whose back button returns to the map menu.
 */
using UnityEngine;

public class SOLTEBEXTermsPanel : SOLTEBEXMenuPanel {

	public void back() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
	
}
