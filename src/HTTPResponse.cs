/*
 * Parses a JSON reply body into status, success, message, payload and token fields, which are
 * exposed read-only along with the raw text. toJson builds a new JSON object from the parsed
 * fields, and toString serializes that object.
 */
using UnityEngine;

public class HTTPResponse {
	private const string KEY_STATUS = "status";
	private const string KEY_SUCCESS = "success";
	private const string KEY_MESSAGE = "message";
	private const string KEY_PAYLOAD = "payload";
	private const string KEY_TOKEN = "token";


	private int _status;
	private bool _success;
	private string _message;
	private JSONObject _payload;
	private string _token;
	private string _text;


	public HTTPResponse(string text) {

		Debug.Log ("TEXT: " + text);
		JSONObject json = new JSONObject(text, false);

		if (json != null) {
			_status = json.HasField(KEY_STATUS) ? (int)json[KEY_STATUS].n : 0;
			// A missing success field counts as success, so a reply without that key goes to
			// HTTPRequest's success handler.
			_success = json.HasField (KEY_SUCCESS) ? json [KEY_SUCCESS].b : true;
			// Missing text fields default to empty strings, and a missing payload defaults to
			// null.
			_message = json.HasField (KEY_MESSAGE) ? json [KEY_MESSAGE].str : string.Empty;
			_payload = json.HasField (KEY_PAYLOAD) ? json [KEY_PAYLOAD] : null;
			_token = json.HasField (KEY_TOKEN) ? json [KEY_TOKEN].str : string.Empty;
		}

		_text = text;
	}

	public JSONObject toJson() {
		JSONObject json = new JSONObject ();
		json.AddField (KEY_STATUS, _status);
		json.AddField (KEY_SUCCESS, _success);
		json.AddField (KEY_MESSAGE, _message);
		json.AddField (KEY_PAYLOAD, _payload);
		json.AddField (KEY_TOKEN, _token);

		return json;
	}

	public string toString() {
		return toJson().ToString();
	}

	public int status { get { return _status;}}
	public bool success { get { return _success;}}
	public string message { get { return _message;}}
	public JSONObject payload { get { return _payload;}}
	public string token { get { return _token;}}
	public string text { get { return _text;}}
}
