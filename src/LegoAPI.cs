/*
 * Talks to script functions on the hosting web page through Application.ExternalCall, and takes
 * the page's replies through public methods called by name. Currency and score changes take two
 * rounds. A custom method asks for a token. SetToken stores and checks the reply, then invokes the
 * method it names. That method sends the data, the token and a keyed checksum, then clears the
 * stored entry. LoggedIn asks for the saved state, and SetStateFromData passes that state on.
 */
using UnityEngine;
using System.Collections.Generic;

public class LegoAPI : IndestructibleSingletonBehaviour<LegoAPI> {
	
	//Debug Settings
	
	public object[] delayedArgs;
	
	private string[] delayedCallback;
	
	//Game Settings
	public bool isLogged = false;
	/// <summary>
	/// Set only by SetStateFromData. dataState keeps the raw XML it received.
	/// </summary>
	public bool isStateLoaded = false;
	
	public string dataState;
	
	
	//LEGO Settings
	private string primaryKey  = "PRIMARY_KEY_PLACEHOLDER";
	/// <summary>
	/// ValidateChecksum accepts a checksum made with either key. Outgoing checksums use only
	/// primaryKey.
	/// </summary>
	private string secondaryKey = "SECONDARY_KEY_PLACEHOLDER";
	
	//Test Properties
	public float time = 1.0f;
	
	private Dictionary<string, string> callbacks = new Dictionary<string, string>();
	
	/// <summary>
	/// Keyed by callback name. Each inner map holds that reply's fields, read as data, token and
	/// checksum. The map is set to null once the request is sent.
	/// </summary>
	private Dictionary< string, Dictionary< string, string > > servicesToken = new Dictionary< string, Dictionary< string, string > >();
	
	
	/// <summary>
	/// Filled by GetConfigVariableResponse. A name is absent until the page answers.
	/// </summary>
	private Dictionary< string, string > configVariables = new Dictionary< string, string >();

	protected override void Awake() {
		
		base.Awake();
		
		if(!isLogged) Application.ExternalCall("legoAPI.APIReady",string.Empty);
		
		// Both answers arrive later through GetConfigVariableResponse. Until then
		// GetConfigVariable returns an empty string for them.
		Application.ExternalCall("legoAPI.GetConfigVariable","manifestURI");
		Application.ExternalCall("legoAPI.GetConfigVariable","cachingLicenseURI");
	}
	
	
	
	//Callbacks
	public void LoggedIn(object data){
		
		Application.ExternalCall("console.log","LOGGED TO LEGO API");
		isLogged = true;
		//Get saved data
		GetState();
	}

	public void GetToken(string callback, string data){
		// callback names the method of this class that SetToken invokes when a reply carrying that
		// name arrives.
		string[] dataToServer = {callback, data};
		Application.ExternalCall("legoAPI.GetToken", dataToServer);
	}
	
	public void SetState(string xml){
		
		string checksum = CalculateChecksum(xml, primaryKey);
		
		string[] metaData = {xml, checksum};
		
		if(isLogged) Application.ExternalCall("legoAPI.SetState", metaData);
	}

	public void GetState()
	{
		if(isLogged) Application.ExternalCall("legoAPI.GetState", string.Empty);
	}

	public void AddCurrency()
	{
		// Uses the entry SetToken stored. If it is missing or already cleared, the lookup throws.
		// The checksum covers the data directly followed by the token.
		string checksum = CalculateChecksum(((string)servicesToken["AddCurrency"]["data"]) + ((string)servicesToken["AddCurrency"]["token"]), primaryKey);
		
		string[] metaData = {(string)servicesToken["AddCurrency"]["data"], (string)servicesToken["AddCurrency"]["token"], checksum};
		
		Application.ExternalCall("legoAPI.AddCurrency", metaData);		
		
		servicesToken["AddCurrency"] = null;
	}

	public void SpendCurrency()
	{
		string checksum = CalculateChecksum(((string)servicesToken["SpendCurrency"]["data"] + (string)servicesToken["SpendCurrency"]["token"]), primaryKey);
		
		string[] metaData = {(string)servicesToken["SpendCurrency"]["data"], (string)servicesToken["SpendCurrency"]["token"], checksum};
		
		Application.ExternalCall("legoAPI.SpendCurrency", metaData);
		
		servicesToken["SpendCurrency"] = null;
	}

	public void CurrencyBalance()
	{
		Application.ExternalCall("legoAPI.CurrencyBalance", string.Empty);
	}

	public void SetHighScore()
	{
		// SendScore builds the data as id-score, e.g. "50-1200" splits into "50" and "1200". The
		// checksum joins them without the hyphen, plus the token. The data is sent with the
		// hyphen.
		string[] data = servicesToken["SetHighScore"]["data"].ToString().Split('-');

		string checksum = CalculateChecksum(data[0] +data[1] + servicesToken["SetHighScore"]["token"].ToString(), primaryKey);

		string[] metaData = {(string)servicesToken["SetHighScore"]["data"], (string)servicesToken["SetHighScore"]["token"], checksum};
		
		Application.ExternalCall("legoAPI.SetHighScore", metaData);
		
		servicesToken["SetHighScore"] = null;
	}

	public void GetHighScoreListBasedOnMemberPosition()
	{
		Application.ExternalCall("legoAPI.GetHighScoreListBasedOnMemberPosition", string.Empty);
	}

	public void GetTopHighScore(string id)
	{
		Application.ExternalCall("legoAPI.GetTopHighScore", id);
	}

	//System
	public void SetToken(string data)
	{
		// Takes a reply such as callback:AddCurrency;data:5;token:T;checksum:C, stores it under
		// its callback name and returns that name.
		string callback = SplitTokenData(data.ToString());
		
		// Only the token is checked against the sent checksum. On a match, the method named by
		// callback runs after time seconds. On a mismatch nothing happens.
		if(ValidateChecksum(servicesToken[callback]["token"], servicesToken[callback]["checksum"]))
		{
			this.Invoke(callback, time);
		}
		else{
		}
	}

	public void SetConfigFromData(object data)
	{
	}

	public void SetCurrencyBalanceFromData(string data)
	{
	}
	
	
	//Callbacks
	public void SetStateFromData(string xml)
	{
		Application.ExternalCall("console.log","SET STATE FROM DATA ");
		
		isStateLoaded = true;
		dataState = xml;
		// A User already awake takes it now, and the scene is built again from it; one made later
		// takes it in its Awake.
		User user = FindObjectOfType(typeof(User)) as User;
		if(user != null)
		{
			user.LoadUserState(xml);
			Application.LoadLevel(Application.loadedLevelName);
		}
		
	}

	public void SetHighScoreFromData(object data)
	{
	}

	public void SetHighScoreListBasedOnMemberPositionFromData(object data)
	{
	}

	/// <summary>
	/// Any service failure leaves the current scene for the scene named ServiceFail.
	/// </summary>
	public void OnServiceFail()
	{
		Application.ExternalCall("console.log","SERVICE FAIL");
		Application.LoadLevel("ServiceFail");
	}

	//Other
	public string CalculateChecksum(string response, string key)
	{		
		
		//Récupération de la clé
		byte[] keys = System.Text.Encoding.Unicode.GetBytes(key);
		//Lancement du chiffrement
		byte[] bs = SHA512.ComputeHash(response, keys);
		
		// The hash bytes are read as UTF-16, two bytes per character, so the 64-byte digest gives
		// 32 characters.
		string result = System.Text.Encoding.Unicode.GetString(bs, 0, bs.Length);
		
		char[] charsArray = result.ToCharArray();
		
		string newResult = string.Empty;
		
		for(int i = 0; i< charsArray.Length ; ++i)
		{
			char item = charsArray[i];
			
			try{
				Application.ExternalCall("handleException",i+"-"+item);
				newResult+= item;
			}
			catch(System.Exception)
			{
				char digit = '\u0004';
				newResult+= digit;
			}
		}
		
		return newResult;
		
	}

	public bool ValidateChecksum(string response, string expectedChecksum)
	{
		string primaryCS = CalculateChecksum(response, primaryKey);
		string secondaryCS = CalculateChecksum(response, secondaryKey);
		
		if(primaryCS.Equals(expectedChecksum, System.StringComparison.Ordinal)) return true;
		if(secondaryCS.Equals(expectedChecksum, System.StringComparison.Ordinal)) return true;
		
		return false;
		
	}

	//Custom Methods
	public void Deposit(int amount)
	{
		if(isLogged) GetToken("AddCurrency", amount.ToString() );
	}

	public void Withdraw(int amount)
	{
		if (isLogged) GetToken("SpendCurrency", amount.ToString() );
	}

	public void SendScore(JobType type, int score)
	{
		string unique_id = string.Empty;
		
		// Each job type maps to a fixed score id. An unlisted type leaves the id empty, so the
		// data becomes "-" plus the score.
		switch (type)
		{
		case JobType.Airport:
			unique_id = "55";
			break;
		case JobType.CoastGuard:
			unique_id = "53";
			break;
		case JobType.Emergency:
			unique_id = "51";
			break;
		case JobType.Fire:
			unique_id = "56";
			break;
		case JobType.Police:
			unique_id = "50";
			break;
		case JobType.Racer:
			unique_id = "52";
			break;
		case JobType.Raid:
			unique_id = "54";
			break;
		}
		
		if (isLogged) GetToken("SetHighScore", unique_id + "-" + score.ToString() );
	}
	
	
	//UTILS	
	private string SplitTokenData(string str){
		// Each response gets its own entry, so a callback still waiting keeps its data and token.
		callbacks = new Dictionary<string, string>();
		// A group with no colon makes blocksData[1] throw. A value that holds a colon keeps only
		// the text before it.
		string[] groupsData = str.Split(';');
		foreach(string groupData in groupsData)
		{
			
			if(groupData.Trim() != string.Empty)
			{
				
				string[] blocksData = groupData.Split(':');
				callbacks[ blocksData[0] ] = blocksData[1];		
			}
		}
		
		// A reply without a callback field throws here.
		servicesToken [callbacks["callback"]] = callbacks;
		
		return callbacks["callback"];
		
	}
	
	private Dictionary<string, string> SplitSimpleResponse(string str){
		// Unlike SplitTokenData, a key with no colon gets an empty value.
		Dictionary<string, string> keyValue = new Dictionary<string, string>();
		
		string[] groupsData = str.Split(';');
		
		foreach(string groupData in groupsData)
		{
			if(groupData.Trim() != string.Empty)
			{
				string[] blocksData = groupData.Split(':');
				
				string key = blocksData[0];
				string val = string.Empty;
				
				if(blocksData.Length > 1) val = blocksData[1];
				
				keyValue[ key ] = val;		
			}
		}
		
		return keyValue;
		
	}
	
	
	public bool IsConfigVariableReady(string name)
	{
		return configVariables.ContainsKey(name);
	}
	
	public void GetConfigVariableResponse(string str)
	{
		string[] dataResponse = str.Split(';');
		// Expects name;value, and only the text between the first and second semicolons becomes
		// the value.
		configVariables[dataResponse[0]] = dataResponse[1];
	}
	
	public string GetConfigVariable(string name)
	{
		if(!IsConfigVariableReady(name)) return string.Empty;
		
		return configVariables[ name ];
	}
}
