/*
 * Holds the signed-in customer account and makes the server calls for sign-up, login, logout,
 * level rewards and sharing. A successful login turns the response's customer object, with the
 * password added, into the current user and writes it as JSON to a saved-user file. The static
 * currentUser getter reloads that file when no user is in memory, then asks the server for a fresh
 * access token. That token arrives asynchronously into a static field, and checkForReward and
 * share send whatever value it holds at call time as Basic authorization. SOLTEBEXMutableAccount
 * carries sign-up form values into AccountSubmit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Field holder that the sign-up panel fills and AccountSubmit reads field by field; subscribe
/// starts as true.
/// </summary>
public class SOLTEBEXMutableAccount {
    public string name;
    public string email;

    public string pass;
    public string phonePrefix;
    public string phone;

    public bool subscribe = true;
}

public class SOLTEBEXAccount {
    // POST
    private const string KEY_DEVICE_ID = "device_identifier";
    private const string KEY_DEVICE_NAME = "device_name";
    private const string KEY_CUSTOMER_ID = "customer_id";

    private const string KEY_FIRSTNAME = "first_name";
    private const string KEY_LASTNAME = "last_name";
    private const string KEY_EMAIL = "email";
    private const string KEY_PHONE_PREFIX = "phone_prefix";
    private const string KEY_PASSWORD = "password";
    private const string KEY_PHONE = "phone_number";
    private const string KEY_TOKEN = "token";
    private const string KEY_CUSTOMER = "customer";
    private const string KEY_SUBSCRIBE = "subscription";

    private const string ENDPOINT_CUSTOMERS = "customers/";
    private const string ENDPOINT_LOGIN = "customers/authenticate";
    private const string ENDPOINT_REWARD = "zfh/complete-level";
    private const string ENDPOINT_SHARE = "zfh/share-reward.json";

    private const string FILENAME_SAVED_USER = "saved_user.txt";

    string _firstname;
    string _lastname;
    string _email;
    string _password;
    string _phonePrefix;
    string _phone;
    string _customerID;
    string _subscribe;

	/// <summary>
	/// Reads from either the saved-user file or the server's customer object, so the id and
	/// subscription fields accept both string and native forms.
	/// </summary>
	public SOLTEBEXAccount(JSONObject json) {
		_firstname = json[KEY_FIRSTNAME].str;
		_lastname = json[KEY_LASTNAME].str;
		_email = json[KEY_EMAIL].str;
		_password = json[KEY_PASSWORD].str;
		_phonePrefix = json[KEY_PHONE_PREFIX].str;
		_phone = json[KEY_PHONE].str;
		// The saved user holds the id and the subscribe flag as strings; the server sends a number and a bool.
		_customerID = json[KEY_CUSTOMER_ID].type == JSONObject.Type.STRING ? json[KEY_CUSTOMER_ID].str : ((int)json[KEY_CUSTOMER_ID].n).ToString();

        // A missing subscription key becomes "false". A server bool becomes "True" or "False"
        // through bool.ToString, and toJson later stores it as a string, so a reloaded file takes
        // the STRING branch.
        if (json[KEY_SUBSCRIBE] != null)
        {
            _subscribe = json[KEY_SUBSCRIBE].type == JSONObject.Type.STRING ? json[KEY_SUBSCRIBE].str : json[KEY_SUBSCRIBE].b.ToString();
        }
        else
        {
            _subscribe = "false";
        }
	}

	#region Static Properties
	/// <summary>
	/// Null means nobody is logged in, or the saved file has not been read yet in this run.
	/// </summary>
	static SOLTEBEXAccount _currentUser = null;
	public static SOLTEBEXAccount currentUser {
		get {
            string path = SOLTEBEXServer.PathForFile(FILENAME_SAVED_USER);

			// Loads only when nothing is cached and the file exists; otherwise it returns the
			// cache, which can be null. After AccountLogout deletes the file, this stays null
			// until the next login.
			if(_currentUser == null && File.Exists(path)) {
				StreamReader sr = new StreamReader(path, Encoding.UTF8);
				JSONObject json = new JSONObject(sr.ReadToEnd());
				sr.Close();
				
				_currentUser = new SOLTEBEXAccount(json);
				
				// The token request is asynchronous, so AccessToken can still be null or stale
				// right after this getter returns.
				RequestAccessToken(_currentUser.email, _currentUser.password);
			}
			return _currentUser;
		}
	}

	/// <summary>
	/// Shared by every account; the success handlers in RequestAccessToken and AccountLogin set it,
	/// and checkForReward and share read it.
	/// </summary>
	static string _accessToken = null;
	/// <summary>
	/// Posts the stored credentials to the login endpoint and keeps only the returned token; a
	/// failure is just logged and leaves the previous token in place.
	/// </summary>
	private static void RequestAccessToken(string email, string password) {

		HTTPRequest request = SOLTEBEXServer.RequestForEndpoint(ENDPOINT_LOGIN, HTTPMethod.Post,
        (HTTPRequest req, HTTPResponse response) => {
			_accessToken = response.token;
		}, 
        (HTTPRequest req, HTTPResponse response) => {
			Debug.Log("ACCESS TOKEN ERROR: " + response.toString());
		});

		// One fresh GUID serves as both device name and device id, so each request presents itself
		// as a new device.
		System.Guid guid = System.Guid.NewGuid();
		request.form.Add(KEY_EMAIL, email);
		request.form.Add(KEY_PASSWORD, password);
		request.form.Add(KEY_DEVICE_NAME, guid.ToString());
		request.form.Add(KEY_DEVICE_ID, guid.ToString());

		request.execute();
	}
	#endregion

	#region Account Functions
	/// <summary>
	/// The caller's callbacks are passed straight through, so no current user or saved file is
	/// created here; a login is still needed afterwards. subscribe is sent as "True" or "False".
	/// </summary>
	public static void AccountSubmit(SOLTEBEXMutableAccount account, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failed) {
		HTTPRequest request = SOLTEBEXServer.RequestForEndpoint(ENDPOINT_CUSTOMERS, HTTPMethod.Post, success, failed);
		
        System.Guid guid = System.Guid.NewGuid();
		request.form.Add(KEY_DEVICE_ID, guid.ToString());
		request.form.Add(KEY_DEVICE_NAME, guid.ToString());
		request.form.Add(KEY_FIRSTNAME, account.name);
		request.form.Add(KEY_EMAIL, account.email);
		request.form.Add(KEY_PASSWORD, account.pass);
		request.form.Add(KEY_PHONE_PREFIX, account.phonePrefix);
		request.form.Add(KEY_PHONE, account.phone);
        request.form.Add(KEY_SUBSCRIBE, account.subscribe.ToString());
      
		request.execute();

	}
	
	/// <summary>
	/// The success handler builds the current user, stores the token, overwrites the saved-user
	/// file and only then fires the caller's success; failed is passed through unchanged.
	/// </summary>
	public static void AccountLogin(string email, string password, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failed) {
		HTTPRequest request = SOLTEBEXServer.RequestForEndpoint(ENDPOINT_LOGIN, HTTPMethod.Post, 
        (HTTPRequest req, HTTPResponse response) => {
		    Debug.Log("RESPONSE received");
            JSONObject customer = response.payload[KEY_CUSTOMER];
			// Adding the password before construction puts it into toJson output, so the saved
			// file can later feed RequestAccessToken through currentUser.
			customer.AddField(KEY_PASSWORD, password);
			_currentUser = new SOLTEBEXAccount(customer);
			
			_accessToken = response.token;
			
			// We store the save in cache, so we might as well create it.
			StreamWriter sw = File.CreateText(SOLTEBEXServer.PathForFile(FILENAME_SAVED_USER));
			sw.WriteLine(_currentUser.toString());
			sw.Close();
			
			// Fire the callback
			success(req,response);
		}, failed);
			
		System.Guid guid = System.Guid.NewGuid();
			
		request.form.Add(KEY_EMAIL,email);
		request.form.Add(KEY_PASSWORD,password);
		request.form.Add(KEY_DEVICE_NAME,guid.ToString());
		request.form.Add(KEY_DEVICE_ID,guid.ToString());

		// Execute the server request
		request.execute();
	}

	/// <summary>
	/// Clears the cached user and deletes the saved file; the static access token is left as it is.
	/// </summary>
	public static void AccountLogout() {
		_currentUser = null;
        File.Delete(SOLTEBEXServer.PathForFile(FILENAME_SAVED_USER));
	}
	#endregion
	
	#region Properties
	public string firstname {
		get { return _firstname; }
	}
	
	public string lastname {
		get { return _lastname; }
	}
	
	public string email {
		get { return _email; }
	}

	public string password {
		get { return _password; }
	}
	
	public string phonePrefix {
		get { return _phonePrefix; }
	}
	
	public string phone {
		get { return _phone; }
	}
	
	public string customerID {
		get { return _customerID; }	
	}

    public string subscribe
    {
        get { return _subscribe; }
    }

	public static string AccessToken {
		get { return _accessToken; }	
	}
	#endregion

	#region Level Management
	// You can pass onSuccess and onFailure callback.
	public void checkForReward(int level,int score,int health,HTTPRequest.RequestResponse success,HTTPRequest.RequestResponse failed) {
		// The header is Basic auth with an empty user name and the token as the password. For
		// example, token "abc" encodes ":abc" to "OmFiYw==". A null token concatenates to ":",
		// which encodes to "Og==".
		HTTPRequest request = SOLTEBEXServer.RequestForEndpoint(ENDPOINT_REWARD,HTTPMethod.Post,success,failed);

		byte[] token = System.Text.Encoding.UTF8.GetBytes(":" + _accessToken);

		request.headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(token));
		request.form.Add("level_id", level.ToString());
		request.form.Add("score", score.ToString());
		request.form.Add("health", health.ToString());
		request.execute();
	}
	
	/// <summary>
	/// Uses the same token header as checkForReward and sends the target email with the completed
	/// level id.
	/// </summary>
	public void share(string email, int level, HTTPRequest.RequestResponse success, HTTPRequest.RequestResponse failed) {
		
		HTTPRequest request = SOLTEBEXServer.RequestForEndpoint(ENDPOINT_SHARE,HTTPMethod.Post,success,failed);
		
		byte[] token = System.Text.Encoding.UTF8.GetBytes(":" + _accessToken);
		
		request.headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(token));
		
		request.form.Add(KEY_EMAIL, email);
		request.form.Add("completed_level_id", level.ToString());
		
		request.execute();
	}
	#endregion
	
	/// <summary>
	/// JSON text of toJson; AccountLogin writes it to the saved-user file.
	/// </summary>
	public string toString() {
		return toJson().ToString();
	}

	/// <summary>
	/// Every value is written as a string, including the customer id and subscription, which is why
	/// the constructor accepts string forms for those keys.
	/// </summary>
	public JSONObject toJson() {
		Dictionary<string,string> values = new Dictionary<string,string>();
		
		values.Add(KEY_FIRSTNAME, _firstname);
		values.Add(KEY_LASTNAME, _lastname);
		values.Add(KEY_PASSWORD, _password);
		values.Add(KEY_EMAIL, _email);
		values.Add(KEY_PHONE_PREFIX, _phonePrefix);
		values.Add(KEY_PHONE, _phone);
		values.Add(KEY_CUSTOMER_ID,_customerID);
        values.Add(KEY_SUBSCRIBE, _subscribe);

		return new JSONObject(values);
	}
}
