using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// This class provides a possibility to show credits in app.
/// </summary>
[System.Serializable]
public class CreditsHandler : MonoBehaviour
{
	// vertical padding of the credits menu in relation to the screen height. User larger values to decrease size and create padding.
	public float backgroundPaddingScale;

	// the realwidth / realheight ratio of the background image
	public float realWidthBackground;
	public float realHeightBackground;

	// vertical scaling of background in relation to screen height
	public float backgroundScale;

	// the width of the vertical title in relation to background width
	public float verticalTitleWidthScale;

	// padding in relation to credit element width, Set to 0 for no padding
	public float paddingTextScale;

	public string creditsTitleString;
	public string creditsTextString;
	public string copyrightTextString;
	public string versionTextString;
	public string contactUsURL;
	public string sendToMail;
	public AlertText alerts;

	// the backgrond texture
	public Texture2D creditsBackground;

	// the styles for the credits
	public GUIStyle titleStyle;
	public GUIStyle creditsTextStyle;
	public GUIStyle creditsImageStyle;
	public GUIStyle buttonsStyle;

	// the credits images
	public Texture2D[] creditsImages;

	// scale of button images in relation to height
	public float buttonScale;

	// real width and height of the button images
	public float realWidthButton;
	public float realHeightButton;

	// the vertical padding of the buttons relative to screen width. Set to zero for no padding
	public float paddingButtonScale;

	// the buttons
	public Texture2D sendToButton;
	public Texture2D contactUsButton;
	public Texture2D resetTutorialButton;

	// values for showing and hiding the window
	private bool isActive;
	private LTRect creditsRect;

	// rects for the buttons
	private LTRect sendToButtonRect;
	private LTRect contactUsButtonRect;

	// rect for feature tutorial reset
	private LTRect resetTutorialButtonRect;

	// which rank / depth it has, can be used in other classes, if this is not set to 9
	public int depth = 9;

	// necessary vars
	private ObjectController controller;

	// support for android tutorial alert
	private string gameObjectName;
	private string nativeMethodCallback = "nativeResetTutorialAlertReturned";



	private void Start ()
	{
		// needed for android support
		gameObjectName = gameObject.name;
		controller = 
			GameObject.Find("ImageTarget").GetComponent<ObjectController> ();

		// set up rect of background relative to screen height
		float bgHeight = Screen.height / backgroundPaddingScale;
		
		// set up rect
		float width = Screen.width / backgroundScale;
		// Keeps the texture's aspect ratio, e.g. 1000 / 2 = 500 wide with a 4:5 image gives 625
		// high.
		float height = width * realHeightBackground / realWidthBackground;

		// The same value is used for the left and the top offset, so both are a share of the
		// screen height.
		creditsRect = new LTRect (bgHeight, bgHeight, width, height);

		// set up button rects
		float vertButtonScale = Screen.height / buttonScale;
		// Button width follows the button image ratio, e.g. 800 / 10 = 80 high at 3:1 gives 240
		// wide.
		float horButtonScale = vertButtonScale * realWidthButton / realHeightButton;
		
		float relativeButtonPadding = paddingButtonScale == 0 ? 0 : Screen.width / paddingButtonScale;

		// Right-aligned inside the panel, short of the right edge by one title-strip width, and
		// overlapping the panel's bottom edge by two thirds of a button height.
		contactUsButtonRect = new LTRect ( creditsRect.rect.x + creditsRect.rect.width - horButtonScale - (creditsRect.rect.width/verticalTitleWidthScale), 
		                                   creditsRect.rect.y + creditsRect.rect.height - (vertButtonScale / 3f), 
		                                  horButtonScale, vertButtonScale);



		// Placed left of the contact button with the padding between them; this uses the same
		// width and height.
		sendToButtonRect = new LTRect ( contactUsButtonRect.rect.x - relativeButtonPadding - horButtonScale,
		                               contactUsButtonRect.rect.y, contactUsButtonRect.rect.width, contactUsButtonRect.rect.height);


		// Left-aligned just past the vertical title strip, on the same row as the other buttons.
		resetTutorialButtonRect = new LTRect ( creditsRect.rect.x + creditsRect.rect.width / verticalTitleWidthScale, contactUsButtonRect.rect.y, horButtonScale, vertButtonScale);

		// setup styles, relative to ratio. Breakpoint for letterboxing it at 16:10
		if( (float)Screen.width / Screen.height < 1.7f )
		{
			// Screens narrower than 1.7:1 get smaller text and title, and no title offset; the
			// image size is the same in both branches.
			creditsTextStyle.fontSize = (int)( 0.2 * (Screen.height / buttonScale) );
			creditsImageStyle.fixedWidth = 2 * (Screen.height / buttonScale);
			creditsImageStyle.fixedHeight = 2 * (Screen.height / buttonScale);
			titleStyle.fontSize = (int)( 0.25 * (Screen.height / buttonScale) );
			titleStyle.contentOffset = new Vector2(0, 0 );
		}
		else
		{
			creditsTextStyle.fontSize = (int)( 0.25f * (Screen.height / buttonScale) );
			creditsImageStyle.fixedWidth = 2 * (Screen.height / buttonScale);
			creditsImageStyle.fixedHeight = 2 * (Screen.height / buttonScale);
			titleStyle.fontSize = (int)( 0.3f * (Screen.height / buttonScale) );
			titleStyle.contentOffset = new Vector2(-50, 50 );
		}

		// start without effects
		LeanTween.alpha (creditsRect, 0.0f, 0.1f, new Hashtable());
	}



	private void Update ()
	{
		// check for escape clicked and tap pressed outside elements
		if( isActive )
		{
			if( Input.touchCount > 0 )
			{
				if( Input.GetTouch( 0 ).phase == TouchPhase.Began )
				{
					Vector2 tapPosition = Input.GetTouch( 0 ).position;
					// Touch positions count up from the bottom while GUI rects count down from the
					// top, so y is flipped before testing the rects.
					tapPosition.y = Screen.height - tapPosition.y;

					if( !creditsRect.rect.Contains( tapPosition ) && !sendToButtonRect.rect.Contains( tapPosition ) &&
						!contactUsButtonRect.rect.Contains( tapPosition ) && !resetTutorialButtonRect.rect.Contains( tapPosition ) )
					{
						Hide ();
					}
				}
			}

			// check for Android back button
			if( Input.GetKeyDown(KeyCode.Escape))
			{
				Hide ();
			}
		}
	}



	private void OnGUI ()
	{
		if( isActive )
		{
			// A lower GUI.depth draws in front of higher ones.
			GUI.depth = depth;
			GUI.DrawTexture( creditsRect.rect, creditsBackground, ScaleMode.StretchToFill );
			
			GUILayout.BeginArea( creditsRect.rect );
			GUILayout.BeginHorizontal();
			
			// draw the title area rotated
			Vector2 pivotPoint = new Vector2( creditsRect.rect.height / 2, creditsRect.rect.height / 2 );
			// Turns the title area by 270 degrees so the title reads vertically along the left
			// strip; the area below is set up with height and width swapped, and turning it about
			// this pivot, in the panel's own coordinates, lays it on the strip.
			GUIUtility.RotateAroundPivot( 270, pivotPoint );
			GUILayout.BeginArea( new Rect(0, 0, creditsRect.rect.height, (creditsRect.rect.width / verticalTitleWidthScale) ) );
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.FlexibleSpace();
			GUILayout.Label( creditsTitleString.ToUpper(), titleStyle );
			
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
			
			// rotate remaining UI elements back
			GUIUtility.RotateAroundPivot( 90, pivotPoint );
			
			// draw the rest of the texts
			float paddingText;
			// Zero means no padding; any other value divides the panel width, so it must not be
			// negative.
			if( paddingTextScale == 0 )
			{
				paddingText = 0;
			}
			else
			{
				paddingText = (creditsRect.rect.width / paddingTextScale);
			}
			
			GUILayout.BeginArea( new Rect( creditsRect.rect.width / verticalTitleWidthScale + paddingText,
			                              paddingText, 
			                              creditsRect.rect.width - (creditsRect.rect.width / verticalTitleWidthScale) - paddingText, 
			                              creditsRect.rect.height - (paddingText * 2) ) );
			
			GUILayout.BeginVertical();
			
			GUILayout.FlexibleSpace();
			
			GUILayout.FlexibleSpace();
			// Turns the two-character sequence backslash-n typed in the Inspector into real line
			// breaks.
			GUILayout.Label( creditsTextString.Replace("\\n", "\n"), creditsTextStyle );
			
			GUILayout.FlexibleSpace();
			GUILayout.Label( copyrightTextString, creditsTextStyle );
			
			GUILayout.FlexibleSpace();
			GUILayout.Label( versionTextString, creditsTextStyle );
			
			GUILayout.FlexibleSpace ();
			// Selection is fixed at 0 and the return value is ignored; the grid only lays out the
			// images in one column.
			GUILayout.SelectionGrid(0, creditsImages, 1, creditsImageStyle );
			
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
			
			GUILayout.EndHorizontal();
			
			GUILayout.EndArea ();
			
			// button that opens the contact url
			if(GUI.Button (contactUsButtonRect.rect, contactUsButton, buttonsStyle))
			{
				Application.OpenURL(contactUsURL);
			}
			
			// button with the mailto url
			if(GUI.Button (sendToButtonRect.rect, sendToButton, buttonsStyle))
			{
				// translators: Mailto for support
				Application.OpenURL("mailto:" + sendToMail);
			}
			
			// translators: Button to reset shown tutorials
			if(GUI.Button (resetTutorialButtonRect.rect, resetTutorialButton, buttonsStyle))
			{
				triggerResetTutorialAlert();
			}
		}
	}



	public void Show()
	{
		if (!isActive)
		{
			// make active
			setActive(true);
			
			// fade in
			Hashtable data = new Hashtable();
			data.Add("setEase", LeanTweenType.easeOutExpo);
			// The panel turns active at once and then fades in over 0.7 seconds.
			LeanTween.alpha(creditsRect, 1.0f, 0.7f, data);
		}
	}



	public void Hide()
	{
		if (isActive)
		{
			Hashtable data = new Hashtable();
			// The panel stays active and drawn until the fade-out ends, when setActive(false)
			// runs.
			data.Add("onComplete", "setActive");
			data.Add("onCompleteTarget", gameObject);
			data.Add("onCompleteParam", false);
			data.Add("setEase", LeanTweenType.easeOutExpo);
			LeanTween.alpha(creditsRect, 0.0f, 0.7f, data);

			// reset, so that the back button multi touch feature works again
			// Rank 0 is the categories' rank; LogoHandler raised it to its own when it opened the credits.
			controller.setRank( 0 );

		}
	}



	private void setActive(bool active)
	{
		isActive = active;
	}


	// android native method callback
	private void nativeResetTutorialAlertReturned(string val)
	{
		// Only a positive answer clears all saved preferences, including tutorial state, and
		// restarts from the first scene.
		if( val == "POSITIVE" )
		{
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.Save ();
			Application.LoadLevel (0);
		}
	}



	private void triggerResetTutorialAlert()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var objActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		var alertClass = new AndroidJavaClass("com.dranebex.utilities.AlertHelper"); 
		// The alert must be built on the Android UI thread; the answer comes back by name through
		// the game object name and callback method.
		objActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
			alertClass.CallStatic("openAlertWithCallback", objActivity, alerts.title, alerts.message, alerts.positiveButton, alerts.negativeButton, gameObjectName, nativeMethodCallback );
		}));
	}
}
