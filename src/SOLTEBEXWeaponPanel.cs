/*
 * HUD weapon panel registered as the single static instance, showing up to 16 ammo icons, a health
 * bar with a percentage, a kill count, and the current and next weapon sprites. Awake builds the
 * icon row by cloning the first bullet. updateWeaponSprites uses the player cached in Start, so it
 * must be called after Start has run. When health falls below 10%, Update plays an alert sound
 * once and flashes the health background between white and red.
 */
using UnityEngine;


public class SOLTEBEXWeaponPanel : SOLTEBEXMenuPanel
{
    private static SOLTEBEXWeaponPanel _shared = null;
	
	[SerializeField] private GameObject _firstBullet;
    [SerializeField] private GameObject _healthBarObject;
    [SerializeField] private GameObject _healthTextObject;
    [SerializeField] private GameObject _zombiesKilledTextObject;
    [SerializeField] private UISprite _currentWeaponSprite;
    [SerializeField] private UISprite _nextWeaponSprite;
        
    SOLTEBEXPlayer _soltebexPlayer;
    GameObject[] bulletArray;
    UISprite[] bulletSpriteArray;
    /// <summary>
    /// Number of ammo icons; also the wrap size used by setBullets.
    /// </summary>
    int bulletCount = 16;

    UISlider _healthSlider;
    UILabel _healthLabel;
    UILabel _zombiesKilledLabel;

    /// <summary>
    /// Starts at 1 so the low-health flash stays off until setHealthBar reports a low value.
    /// </summary>
    float _healthValue = 1;

    [SerializeField] UISprite _healthBackgroundSprite;

    //HUD Flashing
    float _flashTimer = 0.3f;
    [SerializeField]
    float _flashCycleTime = 0.3f;

    //HUD Sound
    AudioClip _emergenceAudio;
    bool _emergenceAudioFlag = false;
    AudioSource _audioSource;
	
	protected override void Awake() {
		base.Awake();
		
        // A second instance logs an error and leaves the first one registered, but still builds
        // its own HUD.
        if (_shared != null)
        {
            Debug.LogError("SOLTEBEXWeaponPanel already instanced!");
        }
        else
        {
            _shared = this;
        }
        initHud();
	}
	
	public static SOLTEBEXWeaponPanel shared
    {
        get
        {
            return _shared;
        }
    }

    public void Init()
    {
        _shared = this;
    }

    void Start()
    {
         _soltebexPlayer = SOLTEBEXPlayer.shared;
    }

    void initHud()
    {
        // Added at runtime to play the low-health sound.
        _audioSource = gameObject.AddComponent<AudioSource>();
        float bulletOffsetY = 18F;
        bulletArray = new GameObject[bulletCount];
        bulletSpriteArray = new UISprite[bulletCount];

        //bullets
        bulletArray[0] = _firstBullet;
        bulletSpriteArray[0] = _firstBullet.GetComponent<UISprite>();
        for (int i = 1; i < bulletCount; i++)
        {
            // Each clone shares the first bullet's parent, rotation and scale, and sits 18 units
            // higher per index, so icon 3 is at +54 Y.
            bulletArray[i] = (GameObject)GameObject.Instantiate(_firstBullet);
            bulletArray[i].transform.parent = _firstBullet.transform.parent;
            bulletArray[i].transform.localPosition = _firstBullet.transform.localPosition + new Vector3(0,i*bulletOffsetY,0);
            bulletArray[i].transform.rotation = _firstBullet.transform.rotation;
            bulletArray[i].transform.localScale = _firstBullet.transform.localScale;
            bulletSpriteArray[i] = bulletArray[i].GetComponent<UISprite>();
        }
        _healthSlider = _healthBarObject.GetComponent<UISlider>();
        _healthLabel = _healthTextObject.GetComponent<UILabel>();
        _zombiesKilledLabel = _zombiesKilledTextObject.GetComponent<UILabel>();
    }

    public void setBullets( int count)
    {
        // Shows one icon a round up to 16; a larger count shows its rounds past the last full 16,
        // so 0 shows none, 16 shows 16 and 17 shows 1.
        int adjustedBullets = ((count - 1) % bulletCount) + 1;
        for (int i = 0; i < bulletCount; i++)
        {
            if (adjustedBullets > i)
            {
                bulletArray[i].SetActive(true);
            }
            else
            {
                bulletArray[i].SetActive(false);
            }
        }
    }

    public void setZombiesKilled(int count)
    {
        _zombiesKilledLabel.text = count.ToString() + " Killed";
    }

    public void setHealthBar(int currentHealth, int initialHealth)
    {
        // The ratio is clamped to 0..1; for example, 37 of 50 gives 0.74 and the label 74% Hellth,
        // and overheal shows 100%.
        _healthValue = (float)currentHealth / (float)initialHealth;
        if (_healthValue < 0)
        {
            _healthValue = 0;
        }
        if (_healthValue > 1)
        {
            _healthValue = 1;
        }
        _healthSlider.value = _healthValue;
        // Floors, so 0.999 shows 99% rather than 100%.
        _healthLabel.text = ((int)Mathf.Floor(_healthValue * 100)).ToString() + "% Hellth";
    }

    public void init()
    {

    }

    public void updateWeaponSprites()
    {
        WeaponType currentWeaponType = _soltebexPlayer.getCurrentWeaponType();
        WeaponType nextWeaponType = _soltebexPlayer.getNextWeaponType();
        setWeaponSprite(_currentWeaponSprite, currentWeaponType);
        setWeaponSprite(_nextWeaponSprite, nextWeaponType);

        // Weapon types not listed keep the icons' current sprite.
        switch (currentWeaponType)
        {
            case WeaponType.Machinegun:
                changeBulletSprite("bullet");
                break;
            case WeaponType.Landmine_Launcher:
                changeBulletSprite("pizza_ammo");
                break;
            case WeaponType.Seltavia_Launcher:
                changeBulletSprite("seltavia_ammo");
                break;
        }
    }

    private void setWeaponSprite(UISprite sprite, WeaponType weaponType)
    {
        switch (weaponType)
        {
            case WeaponType.Machinegun:
                sprite.spriteName = "weapon_machinegun";
                break;
            case WeaponType.Landmine_Launcher:
                sprite.spriteName = "weapon_pizza";
                break;
            case WeaponType.Seltavia_Launcher:
                sprite.spriteName = "weapon_rocket";
                break;
        }
    }

    private void changeBulletSprite(string spriteName)
    {
        for (int i = 0; i < bulletSpriteArray.Length; i++)
        {
            bulletSpriteArray[i].spriteName = spriteName;
        }
    }

    void Update()
    {
        //flash hud red when health is below 10%
        if (_healthValue < 0.1f)
        {
            // The flag keeps the sound from restarting every frame while health stays low.
            if (!_emergenceAudioFlag)
            {
                _emergenceAudioFlag = true;
                if (_emergenceAudio != null)
                {
                    _audioSource.PlayOneShot(_emergenceAudio);
                }
            }
            _flashTimer -= Time.deltaTime;
            // Maps the countdown to a triangle wave: with a 0.3 s cycle, 0.3 and 0 give 1 (red)
            // and 0.15 gives 0 (white), so the background pulses once per cycle.
            float percentageLerp = Mathf.Abs((_flashTimer / _flashCycleTime) * 2 - 1);
            _healthBackgroundSprite.color = Color.Lerp(Color.white, Color.red, percentageLerp);
            if (_flashTimer <= 0)
            {
                // Restarting the countdown keeps the flash looping for as long as health stays
                // under 10%.
                _flashTimer = _flashCycleTime;
            }
        }
    }
}
