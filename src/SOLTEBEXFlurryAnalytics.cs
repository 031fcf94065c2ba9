/// <summary>
/// A lazily created singleton that sends each FlurryEvent to FlurryAgent.LogEvent under its enum
/// member name.
/// </summary>
public enum FlurryEvent {
	FlurryAPILogin
}

public class SOLTEBEXFlurryAnalytics {
	static private SOLTEBEXFlurryAnalytics _shared = null;

	public static SOLTEBEXFlurryAnalytics GetShared() {
		if(_shared == null) {
			_shared = new SOLTEBEXFlurryAnalytics();
		}
		return _shared;
	}

	public void logEvent(FlurryEvent e) {
		FlurryAgent.LogEvent(e.ToString());
	}
}
