// Stand-in for the UniWebView plug-in: a web view is a device, so the view itself does nothing and the
// demo writes the alert it would show to the log.
using System.Globalization;
using UnityEngine;

public class UniWebView : MonoBehaviour {}

public class UniWebDemo : MonoBehaviour {
	public void ShowAlertInWebview(float time, bool first) {
		Debug.Log("Web view alert: the cube hit the target after " + time.ToString("0.##", CultureInfo.InvariantCulture)
			+ " seconds (first hit: " + first + ")");
	}
}
