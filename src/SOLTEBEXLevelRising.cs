using UnityEngine;

/// <summary>
/// Raises the level from below the pizza box to its resting place when the game starts; play
/// begins when it is up.
/// </summary>
public class SOLTEBEXLevelRising : MonoBehaviour
{
	[SerializeField]
	private float _riseTime = 3;

	[SerializeField]
	private float _depth = 2;

	private static SOLTEBEXLevelRising _shared = null;

	private Vector3 _restPosition;
	private float _timer;
	private bool _rising = false;
	private bool _paused = false;

	public static SOLTEBEXLevelRising shared
	{
		get
		{
			return _shared;
		}
	}

	private void Awake()
	{
		_shared = this;
		_restPosition = transform.localPosition;
	}

	private void Update()
	{
		// Also held while the game is paused, since the pause button does not call Pause().
		if( !_rising || _paused || SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.levelRising )
		{
			return;
		}

		_timer += Time.deltaTime;
		float t = Mathf.Clamp01( _timer / _riseTime );
		transform.localPosition = _restPosition - new Vector3( 0, _depth * ( 1 - t ), 0 );

		if( t >= 1 )
		{
			_rising = false;
			SOLTEBEXTrackingPanel.shared.setLevelRisin();
			SOLTEBEXGameManager.GetShared().setGameMode( GameMode.play );
			// Starts the tutorial; does nothing outside the tutorial scene.
			SOLTEBEXTutorialPanel.shared.next();
		}
	}

	public void openHell()
	{
		transform.localPosition = _restPosition - new Vector3( 0, _depth, 0 );
		_timer = 0;
		_rising = true;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Resume()
	{
		_paused = false;
	}
}
