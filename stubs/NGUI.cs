// Stand-in for the NGUI UI plug-in: the widgets the scripts read and write (text, colours, sprite names,
// input values), the press listener and the position tween. Drawing and moving widgets is rendering
// and is not done here; every widget is a Behaviour, so it can be enabled and found with GetComponent.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
	public Color color = Color.white;
}

public class UIPanel : MonoBehaviour {}

public class UIButton : MonoBehaviour {}

public class UIInput : MonoBehaviour {
	public string value = "";
	public Color activeTextColor = Color.white;
}

public class UIToggle : MonoBehaviour {
	public bool value;
}

public class UISlider : MonoBehaviour {
	public float value;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

public class UIEventListener : MonoBehaviour {
	public delegate void BoolDelegate(GameObject go, bool state);

	public BoolDelegate onPress;

	public static UIEventListener Get(GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	// Sent to the widget's object when a finger goes down on it (true) or is lifted (false).
	public void OnPress(bool isPressed) {
		if(onPress != null) onPress(gameObject, isPressed);
	}
}

public class TweenPosition : MonoBehaviour {
	public float duration = 1f;
	// Which way the tween plays: true towards its end position, false back to its start.
	public bool forward = true;

	public void Play() { Play(true); }

	public void Play(bool forward) {
		this.forward = forward;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }
}
