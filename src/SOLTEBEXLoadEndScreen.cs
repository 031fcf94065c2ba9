/*
 * Chooses the end-screen background by screen aspect: below 1.5, as with 1024x768 at 1.33, it uses
 * _ipad; 1136x640 at 1.78 uses _iphone.
 */
using UnityEngine;

public class SOLTEBEXLoadEndScreen : MonoBehaviour 
{
    [SerializeField] UITexture _background;
    [SerializeField] Texture _ipad;
    [SerializeField] Texture _iphone;

    void Start() 
    {
        float aspect = (float)Screen.width / (float)Screen.height;
        
        if (aspect < 1.5f) 
        {
            _background.mainTexture = _ipad;
        } 
        else 
        {
            _background.mainTexture = _iphone;
        }
    }
	
	
}
