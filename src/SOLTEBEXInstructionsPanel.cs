/*
 * Instructions menu page that switches its clipping UIPanel on when entered and off when left, and
 * returns to the map on back.
 */
using UnityEngine;

public class SOLTEBEXInstructionsPanel : SOLTEBEXMenuPanel {

	[SerializeField]
	private UIPanel _clipingPanel = null;

	public override void OnPanelEnter() {
		base.OnPanelEnter();
		_clipingPanel.enabled = true;
	}

	public override void OnPanelExit() {
		base.OnPanelExit();
		_clipingPanel.enabled = false;
	}

	public void back() {
		SOLTEBEXMainMenu.shared.displayMenu(Menu.MenuMap);
	}
}
