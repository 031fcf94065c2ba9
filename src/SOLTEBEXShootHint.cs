/*
 * Hint label that slides between two local positions, run as a state machine by Update, which acts
 * only in play mode. On the first play frame it slides out (state 0 to 1). After slideIn is called
 * in state 1 it slides back, changes its text and slides out again (3 to 4). After
 * slideInWeaponChange in state 4 it slides back and destroys itself. Outside scene index 1 it
 * destroys itself in Start.
 */
using UnityEngine;

public class SOLTEBEXShootHint : MonoBehaviour
{
    private int _state = -1;
    private Vector3 _startPos;
    private Vector3 _endPos;
    private float _slideTime = 1.0f;
    private float _timer;
    private bool _displayed;

    private UILabel _ulLabel;

    private void Start()
    {
        if (Application.loadedLevel != 1)
        {
            Destroy(gameObject);
        }

        _ulLabel = GetComponent<UILabel>();
        _ulLabel.enabled = false;
        _endPos = new Vector3(0, -280, -5);
        _startPos = new Vector3(0, -360, -5);

        transform.localPosition = _startPos;
    }

    private void Update()
    {
        if (SOLTEBEXGameManager.GetShared().getGameMode() != GameMode.play)
        {
            return;
        }
        if (!_displayed && SOLTEBEXGameManager.GetShared().getGameMode() == GameMode.play)
        {
            _displayed = true;
            slideOut();
        }

        _timer -= Time.deltaTime;
        float time = _timer / _slideTime;
        // The fourth power eases the move: with the timer at half of one second, time is 0.0625
        // and the label sits 93.75% of the way along.
        time = time * time * time * time;
        if (_state == 0)
        {
            if (_timer <= 0)
            {
                time = 0;
                _state++;
            }
            transform.localPosition = Vector3.Lerp(_startPos, _endPos, 1 - time);
        }
        if (_state == 2)
        {
            if (_timer <= 0)
            {
                _state++;
                _ulLabel.text = "Tap to change weapon ->";
                _timer = _slideTime;
                // With time at 1, the state 3 block, which runs later in this same frame, places
                // the label at its start position for the new text.
                time = 1;
            }
            transform.localPosition = Vector3.Lerp(_endPos, _startPos, 1 - time);
        }
        if (_state == 3)
        {
            if (_timer <= 0)
            {
                time = 0;
                _state++;
            }
            transform.localPosition = Vector3.Lerp(_startPos, _endPos, 1 - time);
        }
        if (_state == 5)
        {
            if (_timer <= 0)
            {
                GameObject.Destroy(this.gameObject);
            }
            transform.localPosition = Vector3.Lerp(_endPos, _startPos, 1 - time);
        }
    }

    public void slideOut()
    {
        _ulLabel.enabled = true;
        _timer = _slideTime;
        _state = 0;
    }

    public bool slideIn()
    {
        if (_state == 1)
        {
            _timer = _slideTime;
            _state = 2;
            return true;
        }
        return false;
    }

    public bool slideInWeaponChange()
    {
        if (_state == 4)
        {
            _timer = _slideTime;
            _state = 5;
            return true;
        }
        return false;
    }
}
