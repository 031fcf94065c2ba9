/*
 * Map screen whose buttons pick a level or open other screens. A level pick is stored in
 * SOLTEBEXLevelPanel.level before the level page is shown, so its OnPanelEnter sees the new value.
 */
using UnityEngine;

public enum LevelNumber {
    Level1,
    Level2,
    Level3,
	Tutorial
}

public class SOLTEBEXMapPanel : SOLTEBEXMenuPanel {

	private void levelSelected(LevelNumber level) {
		SOLTEBEXLevelPanel.level = level;
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuLevel);
	}

	public void Level1() {
		levelSelected(LevelNumber.Level1);
	}
	
	public void Level2() {
		levelSelected(LevelNumber.Level2);
	}
	
	public void Level3() {
		levelSelected(LevelNumber.Level3);
	}
	
	public void Tutorial() {
		levelSelected(LevelNumber.Tutorial);
	}
	
	/// <summary>
	/// Opens a fixed web page in the system browser.
	/// </summary>
	public void link() {
		Application.OpenURL("http://jalmedor.com/nz/");
	}
	
	public void login() {
		SOLTEBEXLoginPopup.shared.setShowPopup(true);
	}
	
	public void instructions() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuInstructions);
	}
	
	public void terms() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuTerms);
	}

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void exit()
    {
        Application.Quit();
    }
}
