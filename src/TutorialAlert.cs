/*
 * On first launch, this records a flag in PlayerPrefs, shows a native Android dialog and lets the
 * sibling LoadingScene continue once the dialog answers. On later launches it starts loading the
 * next level directly. The dialog is given this object's name and the callback method name, so the
 * Java side reports the pressed button back to nativeTutorialAlertReturned. That method then
 * starts loading and opens URL when the positive button was chosen.
 */
using UnityEngine;

public class TutorialAlert : MonoBehaviour {
    
	public string alertTitle;
	public string alertMessage;
	public string openURLButton;
	public string continueToAppButton;
	public string URL;
	
	private string gameObjectName;
	/// <summary>
	/// Set to 1 once the dialog has been shown; any other or missing value means first launch.
	/// </summary>
	private string playerPrefsKey = "SysaZaTagAlert";
	private string nativeMethodCallback = "nativeTutorialAlertReturned";

	// Use this for initialization
	void Start () {
		
		//Getting the name of the gameObject so it can call a 
		//callback method upon alert receiving an answer
		gameObjectName = this.gameObject.name;
		
		//Checking if this is the first time opening the app
		if(isFirstTime())
		{
			Debug.Log("First time opening app!");
			
			//Setting value in PlayerPrefs to 1 so it doesn't show the message later
			PlayerPrefs.SetInt(playerPrefsKey, 1);
			// Writing immediately keeps the flag even if the app is closed while the dialog is
			// still open.
			PlayerPrefs.Save();
			
			//Calling the alert dialog
			triggerTutorialAlert();
			
			//Enabling the auto change of scenes completion so the app proceeds to 
			//the next scene after the dialog is closed
			this.gameObject.GetComponent<LoadingScene>().activateSceneChange();
			
			
		}
		else
		{
			Debug.Log("Not first time, opening app normally.");
			//Continuing the transition to the next level like it would normally
			StartCoroutine(this.gameObject.GetComponent<LoadingScene>().StartLoadingLevel());
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private bool isFirstTime(){
		Debug.Log("Checking if first time opening app");

		if(PlayerPrefs.GetInt(playerPrefsKey, 0) == 1)
		{
			return false;
		}
		
		return true;
		
	}

	//Callback receiving data from alert
	void nativeTutorialAlertReturned(string val){
		
		//Launching to the next level after the callback to avoid having the 
		//dialog overlayed by the scene transitioning
		StartCoroutine(this.gameObject.GetComponent<LoadingScene>().StartLoadingLevel());

		
        //Checks if the button clicked was the Positive Button (aka Open URL)
        if (val == "POSITIVE")
        {
            //Starting browser to the companys' URL as indicated in the dialog
            Application.OpenURL(URL);
        }
	}
	
	
	//This method triggers the native dialog
	void triggerTutorialAlert(){

		//get Java object unity context
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject objActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	    // The Java helper's openAlertWithCallback receives the activity, the four labels, this
	    // object's name and the callback name, in that order.
	    AndroidJavaClass alertClass = new AndroidJavaClass("com.dranebex.utilities.AlertHelper");
		//get Java object for current activity  -- run on UI thread
		objActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            alertClass.CallStatic("openAlertWithCallback", objActivity, alertTitle, alertMessage, openURLButton, continueToAppButton, gameObjectName, nativeMethodCallback);
        }));
		
	}
	
}
