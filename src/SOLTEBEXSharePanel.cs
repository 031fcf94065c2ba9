/*
 * Share popup. submit sends the typed email and the game manager's shareID through the current
 * user's share request and shows the result. On success it clears the input and closes after one
 * second. Awake overwrites the static reference each time, so the latest instance is the shared
 * one.
 */
using UnityEngine;

public class SOLTEBEXSharePanel : SOLTEBEXMenuPanel {
	
	static private SOLTEBEXSharePanel _shared = null;
	static public SOLTEBEXSharePanel shared {
		get { return _shared; }	
	}
	
	[SerializeField]
	UIInput inputEmail = null;
	
	[SerializeField]
	UILabel labelResult = null;
	
	protected override void Awake () {
		base.Awake();
		
		_shared = this;
	}
	
	public void Start(){
		setEnabled(false);
	}
	
	public void close(){
		_shared.setEnabled(false);
	}
	
	public void submit() {
		labelResult.text = "Sharing Code...";
		
		// Requires a logged-in current user, since share is called on it directly.
		SOLTEBEXAccount.currentUser.share(inputEmail.value, SOLTEBEXGameManager.GetShared().shareID,
			(HTTPRequest req, HTTPResponse res) => {
			Debug.Log("SHARE SUCCESSFUL");
			labelResult.text = "Share Successful!";
			inputEmail.value =  string.Empty;
			// Invoke calls TimedClose by name after one second.
			Invoke("TimedClose",1);
		},
		
		(HTTPRequest req,HTTPResponse res) => {
			labelResult.text = "Share Failed!";
		});
	}
	
	private void TimedClose() {
		close();
	}
	
}
