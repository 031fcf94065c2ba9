/*
 * Chooses day or night lighting once at start from the device's local hour. Hours strictly between
 * _nightLimit and _dayLimit count as day and get the day intensity, colour and ground material;
 * every other hour gets the night values.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Light))]
public class SOLTEBEXNightDay : MonoBehaviour {
	
	[SerializeField]
	private GameObject _ground = null;
	[SerializeField]
	private Material _dayLightmap = null;
	[SerializeField]
	private Material _nightLightmap = null;
	
	[SerializeField]
	private int _dayLimit = 17;
	[SerializeField]
	private int _nightLimit = 6;
	
	[SerializeField]
	private float _dayIntensity = 0.25f;
	[SerializeField]
	private Color _dayColor = Color.white;
	
	[SerializeField]
	private float _nightIntensity = 0.25f;
	[SerializeField]
	private Color _nightColor = Color.blue;
	
	
	private void Start() {
		int hour = DateTime.Now.Hour;
		// With the defaults 6 and 17, hours 7 to 16 are day, while 6, 17 and later count as night.
		if(hour < _dayLimit && hour > _nightLimit) {
			light.intensity = _dayIntensity;
			light.color = _dayColor;
			_ground.renderer.material = _dayLightmap;
			
		} else {
			light.intensity = _nightIntensity;
			light.color = _nightColor;
			_ground.renderer.material = _nightLightmap;
		}
	}
	
}
