/*
 * Jukebox that toggles music whenever it takes damage through IDamageReciever. A hit starts the
 * current clip, turns on the disco lights and advances to the next clip, wrapping to the first;
 * the next hit stops the audio and hides the lights. While playing, Update spins each light at its
 * own random rate.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class SOLTEBEXJukebox : MonoBehaviour, IDamageReciever
{
    private int currentClip;
    [SerializeField]
    private List<AudioClip> _musicList = new List<AudioClip>();
    [SerializeField]
    private GameObject _discoLights;
    private Transform[] _lights;
    private Vector3[] _rotations;
    private bool _playing;

    void IDamageReciever.OnRecieveDamage(int damage)
    {
        Debug.Log("PLAY JUKEBOX");
        if (_musicList[currentClip] != null)
        {
            // _playing is not cleared when a clip ends, so the first hit after a clip finishes
            // takes the stop branch.
            _playing = !_playing;
            if (_playing)
            {
                this.audio.PlayOneShot(_musicList[currentClip]);
                _discoLights.SetActive(true);
                currentClip++;
                if (currentClip >= _musicList.Count)
                {
                    currentClip = 0;
                }
            }
            else
            {
                this.audio.Stop();
                _discoLights.SetActive(false);
            }
        }
    }


    // Use this for initialization
    void Start()
    {
        currentClip = 0;
        if (_discoLights != null)
        {
            // GetComponentsInChildren also returns the root's own Transform, so the root spins
            // too.
            _lights = _discoLights.GetComponentsInChildren<Transform>();
            _discoLights.SetActive(false);
            _rotations = new Vector3[_lights.Length];
            for (int i = 0; i < _rotations.Length; i++)
            {
                _rotations[i] = new Vector3(Random.Range(-30f, 30f), Random.Range(-30f, 30f), Random.Range(-30f, 30f));
            }
        }
    }

    void Update()
    {
        if (_playing)
        {
            for (int i = 0; i < _lights.Length; i++)
            {
                _lights[i].Rotate(_rotations[i] * Time.deltaTime);
            }
        }
    }
}
