using UnityEngine;
using System;

/// <summary>
/// Persistent bridge to the Kongregate JavaScript API. Page scripts reach it through SendMessage on
/// an object named 'KongregateAPI', so the object's name must stay exactly that.
/// </summary>
public class KongregateAPI : MonoBehaviour {
	
	private bool isKongregate = false;
	private int userId = 0;
	/// <summary>
	/// Static, so the name survives instance replacement; stays "Guest" until a login reports a
	/// name.
	/// </summary>
	private static string username = "Guest";
	private string gameAuthToken = string.Empty;
	
	private static KongregateAPI instance;
	
	/// <summary>
	/// Stat names sent verbatim as the first argument of SubmitStat.
	/// </summary>
	public static string HighScore = "HighScore";
	public static string CoinsFound = "CoinsFound";
	public static string CompassesFound = "CompassesFound";
	public static string MapPartsFound = "MapPartsFound";
	public static string MagicGemsFound = "MagicGemsFound";

	public static string CoinsSpent = "CoinsSpent";
	public static string CompassesUsed = "CompassesUsed";
	public static string MapPartsUsed = "MapPartsUsed";
	public static string MagicGemsUsed = "MagicGemsUsed";
		
	public static string PhotosMade = "PhotosMade";
	public static string TimesDied = "TimesDied";

					
	public static string PotionsFound = "PotionsFound";
	public static string PotionsUsed = "PotionsUsed";

	public static string GrapplingHooksFound = "GrapplingHooksFound";
	public static string GrapplingHooksUsed = "GrapplingHooksUsed";

	public static string FlashBatteriesFound = "FlashBatteriesFound";
	public static string FlashBatteriesUsed = "FlashBatteriesUsed";

	public static string SkeletonsPhotographed = "SkeletonsPhotographed";
	public static string PlantsPhotographed = "PlantsPhotographed";
	public static string ArtefactPhotographed = "ArtefactPhotographed";

	public static string SnakesEncountered = "SnakesEncountered";
	public static string PitTrapsEncountered = "PitTrapsEncountered";
	
	public static string SnakesPhotographed = "SnakesPhotographed";
	
	public static string FoundGoldenSkull = "FoundGoldenSkull";
	public static string FoundFinalExit = "FoundFinalExit";

	public static string RoomsSearched = "RoomsSearched";
	public static string TreasureChestsFound = "TreasureChestsFound";
	public static string SkeletonsKilled = "SkeletonsKilled";

	/// <summary>
	/// Set by GetUserItems and cleared only in SetUserItems; since onUserItems answers only on
	/// success, a failed request leaves it true.
	/// </summary>
	private bool gettingUserItems = false;
	
	public void Awake(){
		
		// Register this object so that it isn't destroyed on level changes.
		DontDestroyOnLoad(this);
		
		// Initialize the Kongregate API with the object name and callback function name to use.
		// This external JavaScript call will load the API and then call back to the KongregateAPI object,
		// calling its OnKongregateAPILoaded function once the API is ready for use.
		Application.ExternalEval(
			"if(typeof(kongregateUnitySupport) != 'undefined'){" +
			" kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');" +
			"}"
		);
		
		// Add a "login" event handler to handle both re-logins when the guest user
		// just signs in normally and full player login after a guest visit,
		// passing the user's ID, name, and game auth token back to the KongregateAPI object.
		Application.ExternalEval(
			"kongregate.services.addEventListener('login', function(){" +
			"   var services = kongregate.services;" +
			"   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
			"   kongregateUnitySupport.getUnityObject().SendMessage('KongregateAPI', 'OnKongregateUserSignedIn', params);" +
			"});"
		);

		// Defines page-level helpers used later: getUserItems and purchaseItem. Results come back
		// via SendUnityMessage, with items as one comma-joined string of identifiers, e.g.
		// 'gold1000,gold1000'.
		Application.ExternalEval(
			"function getUserItems(){" +
				"kongregate.mtx.requestUserItemList(null, onUserItems);" +
			"}" +
			"function onUserItems(result){" +
				"if (result.success){" +
					"var items = '';" +
					"for (var i = 0; i < result.data.length; i++){" +
						"items += result.data[i].identifier;" +
						"if (i < result.data.length - 1)" +
							"items += ',';" +
					"}" +
					"SendUnityMessage('SetUserItems', items);" +
				"}" +
			"}" +
			"function purchaseItem(item){" +
				"kongregate.mtx.purchaseItems([item], onPurchaseResult);" +
				"SendUnityMessage('LogMessage', 'purchase sent....');" +
			"}" +
			"function onPurchaseResult(result){" +
				"if (result.success){" +
					"SendUnityMessage('LogMessage', 'purchase complete...');" +
					"getUserItems();" +
				"}" +
			"}" +
			"function SendUnityMessage(functionName, message){" +
				"var unity = kongregateUnitySupport.getUnityObject();" +
				"unity.SendMessage('KongregateAPI', functionName, message);" +
			"}"
		);

	}

	
	// use for debug messages
	public void LogMessage(string logMessage){
		Debug.Log("External JavaScript Log: " + logMessage);
	}
	
	// Called when the Kongregate API is done loading.
	public void OnKongregateAPILoaded(string userInfoString) {
		
		// Set before parsing, so ConnectedToKongregate is true even if the user info is short.
		isKongregate = true;
		Debug.Log("ON KONG");
		// split out the userInfo values that were send as a single, pipe-delimited string - userId|username|gameAuthToken
		string[] userInfo = userInfoString.Split("|"[0]);
		
		if (userInfo.Length > 0) {
			int.TryParse(userInfo[0], out userId);
		}
		if (userInfo.Length > 1) {
			username = userInfo[1];
		}
		if (userInfo.Length > 2) {
			gameAuthToken = userInfo[2];
		}
		
		Debug.Log("userId: "+userId);
		Debug.Log("username: "+username);
		Debug.Log("gameAuthToken received: "+!string.IsNullOrEmpty(gameAuthToken));
		// Purchased items are requested only for signed-in users.
		if (!IsGuest()) {
			Application.ExternalEval("getUserItems()");
		}
	}

	
	// Called when the guest user uses the Kongregate account widget to sign in to a real account.
	public void OnKongregateUserSignedIn(string userInfoString) {
		
		Debug.Log("Guest User Signed In.");
	
		// split out the userInfo values that were send as a single, pipe-delimited string - userId|username|gameAuthToken
		string[] userInfo = userInfoString.Split("|"[0]);
		
		// Same parsing as OnKongregateAPILoaded; isKongregate is not changed here.
		if (userInfo.Length > 0) {
			int.TryParse(userInfo[0], out userId);
		}
		if (userInfo.Length > 1) {
			username = userInfo[1];
		}
		if (userInfo.Length > 2) {
			gameAuthToken = userInfo[2];
		}
		
		Debug.Log("userId: "+userId);
		Debug.Log("username: "+username);
		Debug.Log("gameAuthToken received: "+!string.IsNullOrEmpty(gameAuthToken));
		if (!IsGuest()) {
			Application.ExternalEval("getUserItems()");
		}
	}
	
	/// <summary>
	/// Recomputes actualGold from gold on every call, so repeated item lists don't stack. Example:
	/// gold 500 with 'gold1000,gold10000' gives 11500. Unknown identifiers, including the empty
	/// entry from an empty list, are ignored.
	/// </summary>
	public void SetUserItems(string items){
		Debug.Log("KongregateAPI.SetUserItems: Setting Items " + items);

		// convert string to array
		string[] itemArray = items.Split(","[0]);

		PlayerData currentPlayerData = GameController.Instance().CurrentPlayer;
		
		currentPlayerData.actualGold = currentPlayerData.gold;
		
		// set properties based on items array
		foreach (string item in itemArray){

			switch(item){
			case "gold1000":
				Debug.Log("Adding 1000 Gold");
				currentPlayerData.actualGold += 1000;
				break;
			case "gold10000":
				Debug.Log("Adding 10.000 Gold");
				currentPlayerData.actualGold += 10000;
				break;
			case "gold50000":
				Debug.Log("Adding 50.000 Gold");
				currentPlayerData.actualGold += 50000;
				break;
			case "gold100000":
				Debug.Log("Adding 100.000 Gold");
				currentPlayerData.actualGold += 100000;
				break;
			default:
				break;
			}

		}

		// Written back through the CurrentPlayer setter after all items are applied.
		GameController.Instance().CurrentPlayer = currentPlayerData;

		gettingUserItems = false;
		
	}
	
	
	/**
	 * API EXTENSIONS
	 */
	public void SubmitStat(string name, int amount){
		
		// Using ExternalCall here rather than ExternalEval because we are embedding dynamic data into the JS function.
		// ExternalCall is safer for this purpose as all inputs are safely escaped.
		if (isKongregate && !IsGuest()) {
			// Reached only when connected and signed in; otherwise warnings are logged and nothing
			// is sent.
			Debug.Log("KongregateAPI.SubmitStat: Submitting "+name+" = "+amount);
			Application.ExternalCall("kongregate.stats.submit", name, amount);
		}
		else {
			if (!isKongregate)
				Debug.LogWarning("KongregateAPI.SubmitStat: you are not connected to Kongregate.");

			if (IsGuest())			
				Debug.LogWarning("KongregateAPI.SubmitStat: you are not logged in.");
		}
		
	}
	
	public void PurchaseItem(string itemID){
		
		if (isKongregate && !IsGuest()) {
			Debug.Log("KongregateAPI.PurchaseItem: purchasing "+itemID);
			// Calls the purchaseItem helper defined in Awake; on success it re-requests items,
			// which ends in SetUserItems.
			Application.ExternalCall("purchaseItem", itemID);
		}
		else {
			if (!isKongregate)
				Debug.LogWarning("KongregateAPI.PurchaseItem: you are not connected to Kongregate.");
			
			if (IsGuest())			
				Debug.LogWarning("KongregateAPI.PurchaseItem: you are not logged in.");
		}
		
	}

	public void GetUserItems(){

		Debug.Log("Trying to get User Items");
		if (isKongregate && !IsGuest()) {
			gettingUserItems = true;
			Application.ExternalEval("getUserItems()");
		} else {
			gettingUserItems = false;
		}

	}
	
	/**
	 * END API EXTENSIONS
	 */



	public static KongregateAPI Instance(){
		
		// Unity's overloaded boolean check treats a destroyed instance as missing. A new object is
		// named 'KongregateAPI' so SendMessage from the page finds it.
		if (!instance){
			instance = FindObjectOfType(typeof(KongregateAPI)) as KongregateAPI;
		}
		
		if (!instance){
			GameObject controllerObject = new GameObject("KongregateAPI");
			instance = controllerObject.AddComponent(typeof(KongregateAPI)) as KongregateAPI;
		}
		
		return instance;
		
	}
	
	/// <summary>
	/// userId 0 is the default and also what a failed id parse yields.
	/// </summary>
	public bool IsGuest(){
		return (userId == 0);
	}
	
	public bool ConnectedToKongregate(){
		return isKongregate;
	}
	
	public void ShowLoginBox(){
		Application.ExternalCall("kongregate.services.showRegistrationBox();");
	}

	public bool GettingUserItems {
		get {
			return gettingUserItems;
		}
	}
		
}
