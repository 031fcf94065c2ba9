/*
 * Runs a round of the zombie shooter as a scene-wide singleton. Awake registers the instance and
 * initialises the login popup and account panel. Start builds a masking frame mesh under the image
 * target, picks day or night lightmaps from the local clock and clears the game-over flag. Each
 * frame, Update ends the game once the pizza store reports it is destroyed, and it handles
 * keyboard shortcuts. Kills raise the score, which gameOver or gameWin copies into finalScore
 * before asking the server, through the current account, whether the score earns a reward; the
 * reply is shown on the game-over panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// Only GAME_AR_MODE gets special handling, in setGameMode, where it pauses the zombies; paused and
/// play share values with the first two members, so they compare equal to them.
/// </summary>
public enum GameMode
{
    GAME_AR_MODE = 0,
    GAME_NORMAL_MODE,
    levelRising,
    // The scripts read the same two states under these names.
    paused = GAME_AR_MODE,
    play = GAME_NORMAL_MODE
};
/// <summary>
/// Selects which light object and texture list setLightMaps applies.
/// </summary>
public enum LightmapType{
    day = 0,
    night
}
 
 [RequireComponent(typeof(AudioSource))]
public class SOLTEBEXGameManager : MonoBehaviour {
      /// <summary>
      /// Guards Update so a destroyed store ends the round once; it is set at the end of gameOver
      /// and gameWin and cleared by OnReset.
      /// </summary>
      [SerializeField]
      bool _gameOver=false;
      /// <summary>
      /// Counts kills through OnZombieKilled, and the Q shortcut adds 30 more; checkReward compares
      /// it against REWARD_SCORE.
      /// </summary>
      int score = 0;
      /// <summary>
      /// Snapshot of score taken when the round ends, read through getFinalScore.
      /// </summary>
      int finalScore;
      GameMode _gameMode;
      /// <summary>
      /// Filled from completed_level_id in the reward reply, or 0 when that field is absent.
      /// </summary>
      public int shareID = 0;
      [SerializeField] SOLTEBEXLoginPopup _loginPopUp;
 
      [SerializeField] SOLTEBEXAccountPanel _accountPanel;

      [SerializeField] GameObject _imageTarget = null;
    
      
    [SerializeField]
      public SOLTEBEXGameOverPanel _gameOverPanel=null;
      
       [SerializeField] GameObject _dayLight;
        [SerializeField] GameObject _nightLight;
        [SerializeField]List<Texture2D> _dayTextureList = new List<Texture2D>();
        [SerializeField]List<Texture2D> _nightTextureList= new List<Texture2D>();
      
      
      public int winningScore=10;
     
    /// <summary>
    /// Minimum score at which checkReward contacts the server: a score of 39 gets no reward, while
    /// 40 sends the request.
    /// </summary>
    const int REWARD_SCORE = 40;
    
    /// <summary>
    /// Set in Awake; GetShared returns null before then.
    /// </summary>
    static private SOLTEBEXGameManager _shared = null;
 
    static public SOLTEBEXGameManager GetShared() {
        return _shared;
    }
    void Awake () 
    {
        _shared = this;
        _loginPopUp.Init();
        _accountPanel.Init();
    }
    
        // Use this for initialization
    void Start () 
    {
        // Needs _imageTarget assigned, because createMask parents the new mesh to it.
        createMask(new Vector2(1,1), new Vector2(20, 20));
        // Hours 7 through 17 get day lightmaps; hours 6 and 18 fall to night.
        int currentHour = System.DateTime.Now.Hour;
        
        if (currentHour > 6 && currentHour < 18)
        {
             setLightMaps(LightmapType.day);
        }
        else
        {
            setLightMaps(LightmapType.night);
            }
        
        OnReset();
    }
     
    void Update() 
    {
        if (!_gameOver && SOLTEBEXPizzaStore.GetShared().isDestroyed()) {
            gameOver();
        }
        
        // Shortcut that adds 30 plus the 1 from OnZombieKilled, clears the zombies and deals 100
        // damage to the store; if that destroys the store, the check above ends the round on the
        // next frame.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            score += 30;
            OnZombieKilled();
            SOLTEBEXZombieController.GetShared().KillAllZombies();
            SOLTEBEXPizzaStore.GetShared().takeDamage(100);
        }
        //Hold left shift down
        if (Input.GetKey(KeyCode.LeftShift))
        {
            //show login
            if (Input.GetKeyDown(KeyCode.L))
            {
                SOLTEBEXLoginPopup.shared.setShowPopup(true);
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                // Left Shift plus G forces the game-over sequence, whether or not the round has
                // already ended.
                gameOver();
            }
        }
    }
    
    /// <summary>
    /// Adds one kill and shows the total; once the score passes 50 (51 and up), every kill calls
    /// setIncreaseZombieMax(2) and changeSpawnTime(4.0f) again.
    /// </summary>
    public void OnZombieKilled() 
    {
        score ++;
        SOLTEBEXWeaponPanel.shared.setZombiesKilled(score);
        
        if (score > 50) {
            SOLTEBEXZombieController.GetShared().setIncreaseZombieMax(2);
            AmmoBoxManager.getShared().changeSpawnTime(4.0f);
        }
    }
    
    // Reset all model values to default
    void OnReset()
    {
        _gameOver = false;
    }
    
    /// <summary>
    /// Shooting stops and the lose panel receives the score before OnPanelEnter, which posts that
    /// score to Facebook when logged in; setting _gameOver here stops Update from calling this
    /// again.
    /// </summary>
    void gameOver() 
    {
        SOLTEBEXShootButton.stopShooting();
 
        SOLTEBEXGameOverPanel.shared.setLose();
        SOLTEBEXGameOverPanel.shared.setEnabled(true);
        SOLTEBEXGameOverPanel.shared.setPlayerScore(score);
        SOLTEBEXGameOverPanel.shared.OnPanelEnter();
        
        SOLTEBEXWeaponPanel.shared.setEnabled(false);
        
        _gameOver = true;
        
        finalScore = score;
        
        checkReward();
        
        SOLTEBEXZombieController.GetShared().KillAllZombies();
        
        SOLTEBEXTrackingPanel.shared.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Same sequence as gameOver but with the win panel, except that OnPanelEnter is not called, so
    /// no Facebook score post starts here.
    /// </summary>
    void gameWin() 
    {
        SOLTEBEXShootButton.stopShooting();
 
        SOLTEBEXGameOverPanel.shared.setWin();
        SOLTEBEXGameOverPanel.shared.setEnabled(true);
        SOLTEBEXGameOverPanel.shared.setPlayerScore(score);
        
        SOLTEBEXWeaponPanel.shared.setEnabled(false);
        
        _gameOver = true;
        
        finalScore = score;
        
        checkReward();
        
        SOLTEBEXZombieController.GetShared().KillAllZombies();
        
        SOLTEBEXTrackingPanel.shared.gameObject.SetActive(false);
      
    }
    
    /// <summary>
    /// Sends the level index, score and store health with the current account; with no account, or
    /// a score under REWARD_SCORE, the no-reward labels show right away. On a non-empty reply,
    /// payload.rewarded (false if missing) decides between showing the reward name and code or the
    /// lost-reward panel; an empty reply also shows the lost-reward panel, and the error callback
    /// shows the no-reward labels.
    /// </summary>
    void checkReward() {
        
        int health = SOLTEBEXPizzaStore.GetShared().getHealth();
        
        Debug.Log("SCORE: "+score);
        
        SOLTEBEXAccount account = SOLTEBEXAccount.currentUser;
        
        if (account == null || score < REWARD_SCORE) {
            
            SOLTEBEXGameOverPanel.shared.setNoReward();
            return;
        }
        
        account.checkForReward(Application.loadedLevel, score, health, delegate(HTTPRequest req, HTTPResponse response) 
        {
            if (response != null && response.text.Length > 0) {
                Debug.Log("REQARD: "+response.text);
                JSONObject jsonObj = new JSONObject(response.text);
                
                JSONObject payload = jsonObj["payload"];
                bool rewarded =  (payload["rewarded"]!=null) ? payload["rewarded"].b : false;

                // shareID is updated whether or not a reward was given.
                shareID =  (payload["completed_level_id"]!=null) ? (int)payload["completed_level_id"].n : 0;

                if (rewarded==true) {
                     
                    
                    string code = payload["code"]["code"].str;
                    string reward= payload["reward"]["name"].str;
                        
                        SOLTEBEXGameOverPanel.shared.setReward(true);
                        SOLTEBEXGameOverPanel.shared.setRewardDesc( reward);
                        SOLTEBEXGameOverPanel.shared.setRewardCode(code);
                }
                else 
                {
                    
                     SOLTEBEXGameOverPanel.shared.setReward(false);
                }
                
                
            } else {
                
                SOLTEBEXGameOverPanel.shared.setReward(false);
            }
        }, 
        delegate(HTTPRequest req, HTTPResponse response) {
            SOLTEBEXGameOverPanel.shared.setNoReward();
            
        });
    }
    
    public GameMode getGameMode() 
    {
        return _gameMode;
    }
    
    /// <summary>
    /// Only AR mode (the same value as paused) triggers pauseZombies; switching to normal mode
    /// calls nothing on the zombies here.
    /// </summary>
    public void setGameMode(GameMode gameMode) {
        _gameMode = gameMode;
        
        if (_gameMode == GameMode.GAME_AR_MODE) 
		{
            SOLTEBEXZombieController.GetShared().pauseZombies ();
		}
    }
    
    public GameObject getImageTarget() 
    {
        return _imageTarget;

    }
    
    public bool isGameOver() 
    {
        return _gameOver;
    }
    
    public int getScore() 
    {
        return score;
    }
    
    public int getFinalScore() 
    {
        return finalScore;
    }
    
   
    //Sets Lightmaps
    public void setLightMaps( LightmapType lightmapType)
    {
        // Does nothing unless both light objects and both texture lists are set. Otherwise it
        // hides both lights and turns on the one matching lightmapType. Then, for each lightmap
        // slot up to the day list's count, it replaces lightmapFar with the texture at the same
        // index in the chosen list.
        if (_dayLight == null) return; 
        if (_nightLight == null) return;
        if (_dayTextureList.Count <= 0 ) return;
        if (_nightTextureList.Count <= 0 ) return;
        
        _dayLight.SetActive (false);
        _nightLight.SetActive (false);
        
        if(lightmapType == LightmapType.day)
        {
            _dayLight.SetActive (true);
        }
        else
        {
            _dayLight.SetActive (false);
        }
        
        if(lightmapType == LightmapType.night)
        {
            _nightLight.SetActive (true);

        }
        else
        {
            _nightLight.SetActive (false);
        }
        
        LightmapData[] lightMapdata = LightmapSettings.lightmaps;
        
        for (int i = 0; i < _dayTextureList.Count; i++)
        {
            if(lightmapType == LightmapType.day)
            {
                lightMapdata[i].lightmapFar = _dayTextureList[i];
            }
            
            if(lightmapType == LightmapType.night)
            {
                    lightMapdata[i].lightmapFar = _nightTextureList[i];
            }
        }
        
        // Assigning the edited array back applies the new textures to the scene.
        LightmapSettings.lightmaps = lightMapdata;
    }
    
    
    /// <summary>
    /// Builds a flat square frame in the XZ plane at y 0: vertices 0-3 are the inner corners, 4-7
    /// the outer ones, and eight triangles, two per side, fill the band between them. Start's call
    /// gives an inner square from -0.5 to 0.5 and an outer one from -10 to 10.
    /// </summary>
    public void createMask(Vector2 innerSize, Vector2 outerSize)
    {
        var mesh = new Mesh();
        
       var vertices = new Vector3[ 8 ]   ;          //Mesh vertices
       var tri      = new int[ 24 ] ;          //Indexes of mesh vertices' triangles
 
    // Creating Vertices
    // inner size
       float x = innerSize.x / 2;
       float z = innerSize.y / 2;
 
        // Inner corners run -x-z, +x-z, -x+z, +x+z, while the outer ones below go around the
        // square in order; the triangle indices depend on both orderings.
        vertices[ 0 ] = new Vector3( -x, 0, -z );
        vertices[ 1 ] = new Vector3( x, 0, -z );
        vertices[ 2 ] = new Vector3( -x, 0, z );
        vertices[ 3 ] = new Vector3( x, 0, z );
    
        //outer size
     x = outerSize.x / 2;
     z = outerSize.y / 2;
 
        vertices[ 4 ] = new Vector3( -x, 0, -z );
        vertices[ 5 ] = new Vector3( x, 0, -z );
        vertices[ 6 ] = new Vector3( x, 0, z );
        vertices[ 7 ] = new Vector3( -x, 0, z );
 
    // Creating Triangles
        tri[ 0 ]  = 0; tri[ 1 ]  = 1; tri[ 2 ]  = 5;
        tri[ 3 ]  = 0; tri[ 4 ]  = 5; tri[ 5 ]  = 4;
        tri[ 6 ]  = 1; tri[ 7 ]  = 3; tri[ 8 ]  = 5;
        tri[ 9 ]  = 3; tri[ 10 ] = 6; tri[ 11 ] = 5;
        tri[ 12 ] = 3; tri[ 13 ] = 7; tri[ 14 ] = 6;
        tri[ 15 ] = 3; tri[ 16 ] = 2; tri[ 17 ] = 7;
        tri[ 18 ] = 2; tri[ 19 ] = 0; tri[ 20 ] = 4;
        tri[ 21 ] = 2; tri[ 22 ] = 4; tri[ 23 ] = 7;
 
    // Assigning Mesh
        mesh.vertices  = vertices; 
        mesh.triangles = tri;
 
        //Create Game Object
        GameObject childObject = new GameObject();
        MeshRenderer rend = childObject.AddComponent< MeshRenderer >();
        rend.material = new Material(Shader.Find("Custom/MaskShader"));
        MeshFilter filter = childObject.AddComponent< MeshFilter >();
        //Activating Mesh
        filter.mesh = mesh;
        
        // The frame moves with the image target; a scale of 1.015 widens it slightly in x and z,
        // and it sits 0.13 local units below the target's origin.
        childObject.transform.parent = _imageTarget.transform;
        childObject.transform.localScale = new Vector3(1.015f, 1f, 1.015f);
        childObject.transform.localPosition = new Vector3(0,-0.13f,0);
    }
    
    
}
