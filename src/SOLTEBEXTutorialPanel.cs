/*
 * Tutorial that steps through TutorialStage in the scene at build index 4; in other scenes next
 * does nothing, and the shootingActive and ammoActive gates are always true. next advances one
 * stage, clears the arrows and per-stage widgets, then sets the text and highlights for the new
 * stage. onTap advances from the stages that only need reading. ZOMBIES waits for a score of 3,
 * checked each frame in Update, and RELOAD hides the next prompt and is not advanced by a tap.
 * EXIT loads the MainMenu scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SOLTEBEXTutorialPanel : SOLTEBEXMenuPanel
{

    /// <summary>
    /// Values after INTRODUCTION count up from 0 in declaration order, so the &gt;= and &lt;
    /// comparisons in the gates and in SOLTEBEXWeaponButton follow tutorial order.
    /// </summary>
    public enum TutorialStage
    {
        NOT_STARTED = -1,
        INTRODUCTION = 0,
        CAMERA,
        HELL_STORE,
        ZOMBIE_SPAWN,
        SHOOTING,
        ZOMBIES,
        AMMO,
        RELOAD,
        WEAPONS,
        END,
        EXIT
    };

    [SerializeField]
    private UILabel _labelMain;

    [SerializeField]
    private GameObject _arrowPrefab;

    [SerializeField]
    private GameObject _nextLabel;

    [SerializeField]
    public GameObject _cokeMachine;

    [SerializeField]
    public GameObject _tapCircle;

    [SerializeField]
    public GameObject _weaponArrow;

	[SerializeField] private TweenPosition _panelMain;
	[SerializeField] private TweenPosition _panelHealth;
	[SerializeField] private TweenPosition _panelZombies;
	[SerializeField] private TweenPosition _panelWeapon;

    private static SOLTEBEXTutorialPanel _shared = null;

    private TutorialStage _stage = TutorialStage.NOT_STARTED;

    /// <summary>
    /// Arrow instances made by addArrow, destroyed together by removeAllArrows at each stage
    /// change.
    /// </summary>
    private List<GameObject> arrows = new List<GameObject>();

    public TutorialStage stage
    {
        get
        {
            return this._stage;
        }
    }

    public static SOLTEBEXTutorialPanel shared
    {
        get
        {
            return _shared;
        }
    }

	protected override void Awake() {
		base.Awake();
		_shared = this;
	}

    void Start()
    {	
		// The main panel is reset in every scene; the health, zombies and weapon panels only in
		// scene index 4.
		setupPanel(_panelMain);
		
        if (Application.loadedLevel != 4) {
            return;
        }
        
		setupPanel(_panelHealth);
		setupPanel(_panelZombies);
		setupPanel(_panelWeapon);
    }
    
    void Update()
    {
        // Calls Play on the zombies panel and rewrites the text on every frame while the score is
        // exactly 1.
        if (Application.loadedLevel == 4 && SOLTEBEXGameManager.GetShared().getScore() == 1) {
			_panelZombies.Play();
            _labelMain.text = "The more zombies you kill, the more points you get.\n\nTry and kill as many as you can to beat your friends, and unlock Ember Oven rewards!";
        }
        // Three kills finish the ZOMBIES stage, matching the three zombies that stage spawns; next
        // repeats the score check.
        if (SOLTEBEXGameManager.GetShared().getScore() == 3 && _stage == TutorialStage.ZOMBIES)
        {
            next();
        }
    }

	private void setupPanel(TweenPosition panel) {
		// Plays the tween in reverse with a duration of 1, then restores the configured duration
		// for later plays.
		float d = panel.duration;
  		panel.duration = 1;
		panel.enabled = true;
		panel.PlayReverse();
		panel.duration = d;
	}

    private void removeAllArrows()
    {
        foreach (GameObject o in arrows)
        {
            Destroy(o);
        }
    }

    private void addArrow(Transform transform, Vector3 offset)
    {
        GameObject arrow = (GameObject)Instantiate(_arrowPrefab, Vector3.zero, Quaternion.identity);
        // Parented to the target so it follows it; the offset is applied in the target's local
        // space after zeroing the position.
        arrow.transform.parent = transform;
        arrow.transform.localPosition = Vector3.zero;
        arrow.transform.localPosition += offset;
        arrows.Add(arrow);
    }

    public void onTap()
    {
        // ZOMBIES, RELOAD, NOT_STARTED and EXIT are left out, so a tap cannot skip the kill or
        // reload task.
        if (_stage == TutorialStage.INTRODUCTION ||
            _stage == TutorialStage.CAMERA ||
            _stage == TutorialStage.HELL_STORE ||
            _stage == TutorialStage.ZOMBIE_SPAWN ||
            _stage == TutorialStage.SHOOTING ||
            _stage == TutorialStage.AMMO ||
            _stage == TutorialStage.WEAPONS ||
            _stage == TutorialStage.END)
        {
            next();
        }
    }

    public bool shootingActive
    {
        get
        {
            // True everywhere except scene index 4, where it turns true from the SHOOTING stage
            // on.
            return (Application.loadedLevel != 4 || (Application.loadedLevel == 4 && shared.stage >= TutorialStage.SHOOTING));
        }
    }

    public bool ammoActive
    {
        get
        {
            return (Application.loadedLevel != 4 || (Application.loadedLevel == 4 && shared.stage >= TutorialStage.AMMO));
        }
    }

    public void next()
    {
        if (Application.loadedLevel != 4)
        {
            return;
        }
        if (_stage == TutorialStage.ZOMBIES && SOLTEBEXGameManager.GetShared().getScore() != 3)
        {
            return;
        }

        // The first call moves from NOT_STARTED (-1) to INTRODUCTION (0).
        _stage++;
        removeAllArrows();
        // Resets the widgets shared by all stages; the stages below turn back on only what they
        // need.
        _nextLabel.SetActive(true);
        _tapCircle.SetActive(false);
        _weaponArrow.SetActive(false);

        if (_stage == TutorialStage.INTRODUCTION)
        {
			_panelMain.GetComponent<TweenPosition>().PlayForward();
            _labelMain.text = "Welcome to hell!\n We're going to show you how to play the game.\nSimply tap here to progress through the tutorial.";
        }
        else if (_stage == TutorialStage.CAMERA)
        {
            addArrow(_cokeMachine.transform, new Vector3(0, 5.5f, 0));
            _labelMain.text = "To look around the level, simply move your device while facing the pizza box. Try aiming the camera at the soft drink machine.";
        }
        else if (_stage == TutorialStage.HELL_STORE)
        {
			_panelHealth.GetComponent<TweenPosition>().PlayForward();
			addArrow(SOLTEBEXPizzaStore.GetShared().gameObject.transform, new Vector3(0, 1.5f, 0));
            _labelMain.text = "Your mission is to protect the pizza store from the zombie hoard.\nIf its health reaches 0, YOU LOSE!";
        }
        else if (_stage == TutorialStage.ZOMBIE_SPAWN)
        {
            // One arrow above each child of the spawn controller, 2 units up in that child's local
            // space.
            Transform spawns = SOLTEBEXSpawnController.GetShared().transform;
            for (int i = 0; i < spawns.childCount; i++)
            {
                addArrow(spawns.GetChild(i), new Vector3(0, 2, 0));
            }
            _labelMain.text = "Zombies will appear randomly around the level.\nIf they reach the store, they will attack!";
        }
        else if (_stage == TutorialStage.SHOOTING)
        {
            SOLTEBEXPlayer.shared.weaponVisible(true);
            _tapCircle.SetActive(true);
            _labelMain.text = "To take them out, you have arsenal of weapons at your disposal, like this machine gun!\nTo fire a weapon simply tap the screen!";
        }
        else if (_stage == TutorialStage.ZOMBIES)
        {
            SOLTEBEXZombieController controller = SOLTEBEXZombieController.GetShared();
            // Spawns three zombies, matching the score of 3 that ends this stage.
            for (int i = 0; i < 3; i++)
            {
                controller.spawnZombie();
            }
            _labelMain.text = "Let's test your skills. Try taking out these 3 zombies that are making their way to the store!\nTIP: Headshots kill them instantly!";
            // Hidden because this stage ends on kills rather than a tap.
            _nextLabel.SetActive(false);
        }
        else if (_stage == TutorialStage.AMMO)
        {
			_panelWeapon.Play();
            _labelMain.text = "Firing your weapons uses up ammo\nIf your ammo reaches zero, you won't be able to use it!";
        }
        else if (_stage == TutorialStage.RELOAD)
        {
			_panelWeapon.Play();
            _labelMain.text = "To reload, you'll need to shoot the ammo boxes that appear around the level.\nTry shooting one now!";
            // Spawns one ammo box and points an arrow at it; the next prompt is hidden because a
            // tap doesn't end this stage.
            Transform ab = AmmoBoxManager.getShared().spawnRandomAmmoBox();
            addArrow(ab, new Vector3(0, 2, 0));
            _nextLabel.SetActive(false);
        }
        else if (_stage == TutorialStage.WEAPONS)
        {
            _labelMain.text = "Aside from the Machine Gun, you have a few other weapons at your disposal.\nTap the bottom right corner of the screen to switch between them.";
            _weaponArrow.SetActive(true);
        }
        else if (_stage == TutorialStage.END)
        {
            _labelMain.text = "Looks like your ready for the real deal!\nGet out there are kill some zombies!";
        }
        else if (_stage == TutorialStage.EXIT)
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
