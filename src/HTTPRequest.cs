using UnityEngine;
using System.Collections;
using System;
using System.Text;

public enum HTTPMethod {
	Get,
	Post
}

/// <summary>
/// Sends one request through WWW and raises success or failure when it finishes. A coroutine on a
/// temporary GameObject drives it.
/// </summary>
public class HTTPRequest {

	public delegate void RequestResponse(HTTPRequest request, HTTPResponse response);
	public event RequestResponse success;
	public event RequestResponse failure;

	public HTTPMethod method = HTTPMethod.Get;
	public Hashtable headers = new Hashtable();
	public Hashtable form = new Hashtable();
	public string url;
	public byte[] data;

	private MonoBehaviour requestBehaviour = new MonoBehaviour();
	private bool isCanceling = false;

	public HTTPRequest(string url) {
		this.url = url;
	}

	public HTTPRequest (string url, HTTPMethod method) : this (url) {
		this.method = method;
	}

	public HTTPRequest (string url, HTTPMethod method, RequestResponse success, RequestResponse failure) : this(url, method) {
		this.success += success;
		this.failure += failure;
	}

	public void execute() {

		// A non-empty form replaces data with UTF-8 key=value pairs, each URL-escaped and followed by
		// '&'. For example, a=1 and b=2 give "a=1&b=2&", in Hashtable order. Form values must be
		// strings, or the cast throws.
		if (form.Count > 0) {

		 Debug.Log("Form");
		string keyValues = string.Empty;
				foreach (string key in form.Keys) {
					 
					string value = (string)form [key];
					keyValues += String.Format("{0}={1}&", WWW.EscapeURL(key), WWW.EscapeURL(value));
					
				
				}
			
			 data = System.Text.Encoding.UTF8.GetBytes(keyValues);
					
			 }
		WWW www = new WWW (url, data, headers);
		// The coroutine needs a live MonoBehaviour. Each request gets its own GameObject, which is
		// destroyed when the routine ends.
		GameObject go = new GameObject ("HTTPRequest");
		requestBehaviour = go.AddComponent<HTTPRequestBehaviour> ();
		requestBehaviour.StartCoroutine (requestRoutine (www));
	
		}

	public void executeFromForm(WWWForm newForm) {

		WWW www = new WWW (url, newForm.data, headers);
		GameObject go = new GameObject ("HTTPRequest");
		requestBehaviour = go.AddComponent<HTTPRequestBehaviour> ();
		requestBehaviour.StartCoroutine (requestRoutine (www));
		
	}



	public void cancel() {
		isCanceling = true;
	}

	private IEnumerator requestRoutine (WWW www) {
		// Polls once per frame until the download is done or cancel() sets the flag.
		while (!www.isDone) {
			if (isCanceling) {
				isCanceling = false;
				GameObject.Destroy(requestBehaviour.gameObject);
				yield break;
			}

			yield return null;
		}

		GameObject.Destroy(requestBehaviour.gameObject);
		if (www.error == null) {
			Debug.Log(www.text);
			HTTPResponse response = new HTTPResponse(www.text);

			// Both events need a subscriber, because invoking an event with no handlers throws. A reply
			// whose success field is false goes to failure.
			if (response.success) {
				success(this, response);
			} else {
				failure(this, response);
			}
		} else {
			HTTPResponse response = new HTTPResponse(www.error);

			failure(this, response);
		}
	}
}
