using UnityEngine;

public class UniWebViewHelper {
	public static bool RunningOnRetinaIOS() {
		#if UNITY_IOS
		if (Screen.dpi >= 300) return true;
		#endif
		return false;
	}
}
