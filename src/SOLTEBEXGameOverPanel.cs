/*
 * Drives the end-of-round panel. The game manager sets win or lose and the player score, then
 * later fills in the reward result, while the Facebook login state decides between a login prompt
 * and a highscore list. Awake registers a singleton; if a second instance wakes, it logs an error
 * and the first is kept. OnPanelEnter posts the score when logged in, and a successful post
 * requests highscores, which are written into the highscore labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class SOLTEBEXGameOverPanel : SOLTEBEXMenuPanel 
{
  [SerializeField] GameObject _rewardPanel;
  [SerializeField] GameObject _wonRewardPanel;
  [SerializeField] GameObject _lostRewardPanel;
  
  [SerializeField] GameObject _losePanel;
  [SerializeField] GameObject _winPanel;
  
  [SerializeField] UILabel _rewardDesc;
  [SerializeField] UILabel _rewardCode;

  [SerializeField] UILabel _levelNumberLabel;
  [SerializeField] UILabel _levelNameLabel;

  [SerializeField] GameObject _facebookPanel;
  [SerializeField] GameObject _highscorePanel;

  /// <summary>
  /// Filled in list order by requestHighscores, one label per returned score entry.
  /// </summary>
  [SerializeField] List< UILabel > _highscoreLabels = new List< UILabel >();

  [SerializeField] UILabel _playerScoreLabel;
    
    [SerializeField] SOLTEBEXSharePanel sharePanel;

  [SerializeField]UILabel _winSubLabel;
  [SerializeField]UILabel _loseSubLabel;
    
  [SerializeField]GameObject _shareButton;
    
        // Static singleton property
    static private SOLTEBEXGameOverPanel _shared = null;
    static public SOLTEBEXGameOverPanel shared 
    {
        get {
            return _shared;
        }
    }
        protected override void Awake () 
    {        
        base.Awake();

        // base.Awake runs before this check, so a duplicate instance still gets the base setup.
        if (_shared != null) 
        {
            Debug.LogError("SOLTEBEXGameOverPanel already instanced!");
            return;
        }
        
        _shared = this;
    }
    void Start() 
    {
        // Scene indices 1 to 3 get level labels; any other index leaves the labels unchanged.
        switch (Application.loadedLevel)
        {
			case 1:
				_levelNumberLabel.text = "Level One";
				_levelNameLabel.text = "Auckland";
				break;
			case 2:
				_levelNumberLabel.text = "Level Two";
				_levelNameLabel.text = "Wellington";
				break;
			case 3:
				_levelNumberLabel.text = "Level Three";
				_levelNameLabel.text = "Christchurch";
				break;
        }	
        
        _facebookPanel.SetActive (!SOLTEBEXFacebook.isLoggedIn);
        _highscorePanel.SetActive (SOLTEBEXFacebook.isLoggedIn);
    }
	
	/// <summary>
	/// When not logged in, nothing is posted here; login makes the post after a successful Facebook
	/// login.
	/// </summary>
	public override void OnPanelEnter() 
    {
        if (SOLTEBEXFacebook.isLoggedIn) {
            postScore();
        }
    }
    
    public void setPlayerScore(int score) 
    {
        _playerScoreLabel.text = score.ToString();
    }
  
    /// <summary>
    /// The sub label only reflects whether an account exists; the actual reward result arrives
    /// later through setReward or setNoReward.
    /// </summary>
    public void setWin() 
    {
        _winPanel.SetActive(true);
        
        if(SOLTEBEXAccount.currentUser != null)
        {
            _winSubLabel.text = "Checking for rewards...";
        }
        else
        {
            _winSubLabel.text = "Log in for NOVA rewards";
        }
        
        _losePanel.SetActive(false);
        _rewardPanel.SetActive(false);
        
    }
    /// <summary>
    /// Without an account, the login popup appears after a one-second delay through Invoke on
    /// DelayedPopUp; the sub label is only written if _loseSubLabel is assigned.
    /// </summary>
    public void setLose() 
    {   
        _losePanel.SetActive(true);
        
        if(_loseSubLabel != null)
        {
            if(SOLTEBEXAccount.currentUser != null)
            {
                _loseSubLabel.text = "Checking for rewards...";    
            }
            else
            {
                Invoke("DelayedPopUp", 1.0f);
                // currentUser is null in this branch, so the label gets the login prompt.
                _loseSubLabel.text = SOLTEBEXAccount.currentUser==null ?  "Try again & Login to win rewards" : "Would you like to try again?";
            }
        }
        
        _winPanel.SetActive(false);
        _rewardPanel.SetActive(false);   
    }

    void DelayedPopUp()
    {
        SOLTEBEXLoginPopup.shared.setShowPopup(true);
    }

    /// <summary>
    /// Without an account, this falls back to setNoReward. Otherwise it replaces the win or lose
    /// panel with the reward panel, showing the won sub-panel and the share button only when value
    /// is true.
    /// </summary>
    public void setReward(bool value) {
        
        if (SOLTEBEXAccount.currentUser == null) {
            
            setNoReward();
            return;
        }
        
        _rewardPanel.SetActive(true);
        _wonRewardPanel.SetActive(value);
        _lostRewardPanel.SetActive(!value);
        
        _losePanel.SetActive(false);
        _winPanel.SetActive(false);
        
        _shareButton.SetActive(value);
    }
    
    /// <summary>
    /// Only rewrites the sub labels; whichever panels are showing stay as they are.
    /// </summary>
    public void setNoReward() {
        _winSubLabel.text = "Log in for NOVA rewards";      
        _loseSubLabel.text = SOLTEBEXAccount.currentUser==null ? "Try again & Login to win rewards" : "Would you like to try again?";
    }
    
    public void login() 
    {
        // A successful login posts the score; a failed one does nothing.
        SOLTEBEXFacebook.login(delegate(HTTPResponse response) {
            postScore();
        }, 
        delegate(HTTPResponse response) {
            
        });	
    }
    
    public void postScore() 
    {
        SOLTEBEXFacebook.publish(SOLTEBEXGameManager.GetShared().getScore(), delegate(HTTPRequest req, HTTPResponse response) {
            requestHighscores();
          
        }, 
        delegate(HTTPRequest req, HTTPResponse response) {
            Debug.Log("PUBLISH ERROR: " + response.text);
        });
    }
    
    /// <summary>
    /// On success, swaps the Facebook prompt for the highscore panel and fills labels from data in
    /// order, each reading "name - score". With 5 labels and 3 entries, for example, the last 2
    /// turn white and show a dash.
    /// </summary>
    void requestHighscores() 
    {
        SOLTEBEXFacebook.scores( delegate(HTTPRequest req, HTTPResponse response) {
            
            _facebookPanel.SetActive(false);
            _highscorePanel.SetActive(true);
            
            JSONObject jsonObj = new JSONObject(response.text);
			
			List<JSONObject> scoreList = jsonObj["data"].list;
            
            int i = 0;
            
            foreach (UILabel label in _highscoreLabels) {
                
                if (i < scoreList.Count) 
                {
                    JSONObject obj = scoreList[i];
                    
                    string name = obj["user"]["name"].str;
                    string score = obj["score"].n.ToString();
                    
                    label.text = name + " - " + score;
                    
                    i++;
                } 
                else 
                {
                    label.color = Color.white;
                    label.text = "-";
                }
            }
        
        }, 
        delegate(HTTPRequest req, HTTPResponse response) {
            Debug.Log("HIGHSCORE ERROR: " + response.text);
  		});
    }
    
    public void share() 
    {
        sharePanel.setEnabled(true);
    }
    
    public void home() 
    {
		Application.LoadLevel("MainMenu");
    }
	
	public void restart() 
    {        
        // Reloads the current scene by its index.
        Application.LoadLevel(Application.loadedLevel);
    }
	
	
    public void setRewardDesc(string desc) 
    {
        _rewardDesc.text = desc;
    }
    
    public void setRewardCode(string code) 
    {
        _rewardCode.text = "REDEEM CODE - "+code;
    }
}
