/*
 * Drives an information panel on the right edge of the screen, with a tab on the panel's left edge
 * that the user taps to slide the panel in. Start computes pixel sizes and the tab and body points
 * for each status. Update collapses the panel on taps outside it, scrolls its text on drags and
 * handles Escape, while OnGUI draws the current product variation with buy and photo buttons.
 * Status changes go through transition, which moves both rectangles with LeanTween. activate shows
 * or hides the whole panel, and Vuforia tracking callbacks switch photo taking on and off.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

public class InfoPanelView : MonoBehaviour, ITrackableEventHandler {

	public ObjectController controller;
	protected Vector2 scrollPosition = Vector2.zero;

	public int infoPanelWidth = 4, infoTabHeight = 12, padding = 10;
	public float hqBackground = 5F, scroll = 4F, buttonWidth = 8F, buttonHeight = 12F;
	public int rank = 4;
	public InfoStatus infoStatus;
	public GUIStyle infoTabSkin, infoPanelSkin, productNameSkin;
	public GUISkin scrollbarSkin, style;
	public Texture buyButton, photoButton, noPhotosButton;
	public TutorialController tutorial;
	public AlertText alerts, resellersAlerts;
	
	/// <summary>
	/// Gates all touch handling and drawing; it is set only through activate.
	/// </summary>
	bool activated;
	
	LTRect infoPanel, infoTab;
	InfoStatus currentInfoStatus;
	
	float infoPWidth, infoTHeight, infoTWidth, bheight, bwidth;
	bool photoEnabled;
	float hqBGside, scrollHeight;
	
	Info general;
	VariationHandler variations;
	
	protected Vector2 BODY_FLAG_POSITION, BODY_SHOWN_POSITION, BODY_HIDDEN_POSITION, TAB_FLAG_POSITION, TAB_SHOWN_POSITION, TAB_HIDDEN_POSITION;
	
	public enum InfoStatus {
		SHOWN, FLAG_ONLY, HIDDEN
	}
	
	void Update(){
		
		if(activated){
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					Vector2 pos = Input.GetTouch(0).position; pos.y = Screen.height - pos.y;
					// A tap outside both the panel and its tab collapses the panel to its tab and
					// ends the tutorial if it is on step 6; taps on the tab are left to the tab
					// button in OnGUI.
					if(!infoPanel.rect.Contains(pos)) {					
						if(!infoTab.rect.Contains(pos)){
							transition(InfoStatus.FLAG_ONLY);
							if(tutorial.tutorialMode() && tutorial.activeStep() == 6) tutorial.endTutorial();
							}
						}
					}
				}
			
			// Dragging scrolls the text three times as far as the finger moves, and only while
			// currentInfoStatus is SHOWN.
			if(currentInfoStatus == InfoStatus.SHOWN && Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved){
				scrollPosition.y += Input.touches[0].deltaPosition.y * 3;				
				}
			
			
			
			
			}
		// Escape is handled only while this panel's rank is the controller's current rank, whether
		// or not the panel is activated.
		if(Input.GetKeyDown(KeyCode.Escape) && controller.getCurrentRank() == rank){
			if(currentInfoStatus == InfoStatus.SHOWN){
				transition(InfoStatus.FLAG_ONLY);
				if(tutorial.tutorialMode() && tutorial.activeStep() == 6) tutorial.endTutorial();
				} 
			
			else if(currentInfoStatus == InfoStatus.FLAG_ONLY){
				// From the collapsed state, Escape asks an Android helper on the UI thread to show
				// a close-app confirmation built from the alerts texts.
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject objActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				AndroidJavaClass alertClass = new AndroidJavaClass("com.dranebex.utilities.AlertHelper");
				objActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
					alertClass.CallStatic("closeAppAlert", objActivity, alerts.title, alerts.message, alerts.positiveButton, alerts.negativeButton);}));
				}
			
			}
		
		}
	
	void Start () {
		currentInfoStatus = infoStatus;
		infoPWidth = Screen.width / infoPanelWidth;
		infoTHeight = Screen.height / infoTabHeight;
		// Narrow screens get a taller tab: at 800 by 480 with infoTabHeight 12, the integer
		// division gives 40, times 1.8 is 72 px, and the tab is 1.15 times that wide.
		if(Screen.width<1024) infoTHeight = infoTHeight * 1.8F;
		infoTWidth = infoTHeight * 1.15F;
		hqBGside = Screen.width / hqBackground;
		scrollHeight = Screen.height / scroll;
		bheight = Screen.height/buttonHeight;
		bwidth = Screen.width/buttonWidth;
		
		// At 1920 by 1080 with infoPanelWidth 4 the body is 480 wide, so it sits at x 1440 when
		// shown, at 1920 just past the right edge when collapsed, and one tab width further right
		// when hidden.
		BODY_SHOWN_POSITION = new Vector2(Screen.width - infoPWidth, 0);
		BODY_FLAG_POSITION = new Vector2(Screen.width, 0);
		BODY_HIDDEN_POSITION = new Vector2(Screen.width + infoTWidth, 0);
		
		// Each tab point is the matching body point minus the tab width, so the tab stays against
		// the panel's left edge, padding pixels from the top.
		TAB_SHOWN_POSITION = new Vector2(Screen.width - infoPWidth - infoTWidth, padding);
		TAB_FLAG_POSITION = new Vector2(Screen.width - infoTWidth, padding);
		TAB_HIDDEN_POSITION = new Vector2(Screen.width, padding);
		
		// The starting rectangles repeat the points above for the status chosen in infoStatus, so
		// the first transition starts from a matching place.
		switch (infoStatus){
			case InfoStatus.SHOWN: 
				infoPanel = new LTRect(Screen.width - infoPWidth, 0, infoPWidth, Screen.height);
				infoTab = new LTRect(Screen.width - infoPWidth - infoTWidth, padding, infoTWidth, infoTHeight);	
				break;

			case InfoStatus.FLAG_ONLY: 
				infoPanel = new LTRect(Screen.width, 0, infoPWidth, Screen.height);
				infoTab = new LTRect(Screen.width - infoTWidth, padding, infoTWidth, infoTHeight);	
				break;

			case InfoStatus.HIDDEN:
				infoPanel = new LTRect(Screen.width + infoTWidth, 0, infoPWidth, Screen.height);
				infoTab = new LTRect(Screen.width, padding, infoTWidth, infoTHeight);
				break;
				}
		
		// Needs a scene object named ImageTarget with an ImageTargetBehaviour; registering makes
		// Vuforia call OnTrackableStateChanged.
		GameObject.Find("ImageTarget").GetComponent<ImageTargetBehaviour>().RegisterTrackableEventHandler(this);
		
		// Screen.width / 50 is integer division, capped at 21 and doubled above 1280 px: a width
		// of 1920 gives 42 and a width of 1024 gives 20.
		infoTabSkin.fontSize = Mathf.Min(Screen.width / 50, 21) * (1 + (Screen.width > 1280 ? 1 : 0));
		infoPanelSkin.fontSize = Mathf.Min(Screen.width / 50, 21) * (1 + (Screen.width > 1280 ? 1 : 0));
		productNameSkin.fontSize = Mathf.Min(Screen.width / 50, 21) * (1 + (Screen.width > 1280 ? 1 : 0));
		}
	
	void OnGUI(){
		if(activated){
			
			// The tab is a button with no text that takes its look from infoTabSkin; tapping it
			// opens the panel through pop.
			if(GUI.Button(infoTab.rect, string.Empty, infoTabSkin)) pop();
			
			GUI.skin = style;
			GUILayout.BeginArea(infoPanel.rect, infoPanelSkin); 
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			
			// The handler and info are fetched on every GUI pass, so a variation change in the
			// controller shows up at once; with no handler only the empty panel area is drawn.
			variations = controller.getCurrentHandler();
			general = controller.getCurrentInfo();
			if(variations != null){
				
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Box(variations.getCurrent().highRender, infoPanelSkin, GUILayout.Width(hqBGside), GUILayout.Height(hqBGside));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				
				
				GUILayout.Label(general.shownName.ToUpper(), productNameSkin);
				GUI.skin = scrollbarSkin;
				scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Height(scrollHeight));
				GUI.skin = style;
				
				Variation current = variations.getCurrent();
				
				// Free-text descriptions store line breaks as a backslash followed by n, which are
				// turned into real newlines here; other descriptions list the output and material
				// fields instead.
				if(current.description.freeText) GUILayout.Label(current.description.additionalText.Replace("\\n","\n"), infoPanelSkin);				
				else{					
					GUILayout.Label("\nOUTPUT:", infoPanelSkin);
					GUILayout.Label(current.description.output + "\n", infoPanelSkin);
					GUILayout.Label("MATERIAL:", infoPanelSkin);
					GUILayout.Label(current.description.material + "\n", infoPanelSkin);
					}
				
				GUILayout.Label("FEATURES:", infoPanelSkin);
				foreach(string feature in current.description.features) GUILayout.Label("* " + feature, infoPanelSkin);
				
				GUILayout.Label("\nOPTIONS:", infoPanelSkin);
				foreach(string opt in current.description.options) GUILayout.Label("* " + opt, infoPanelSkin);
				GUILayout.EndScrollView();
				GUILayout.FlexibleSpace();
				
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// The buy button asks an Android helper to show a URL confirmation for the current
				// variation's URL, using the reseller alert texts.
				if(GUILayout.Button(buyButton, GUILayout.Height(bheight), GUILayout.Width(bwidth)))
				{
					AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject objActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					
					AndroidJavaClass alertClass = new AndroidJavaClass("com.dranebex.utilities.AlertHelper");
					objActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
						alertClass.CallStatic("openURLAlert", objActivity, current.URL, resellersAlerts.title, resellersAlerts.message, resellersAlerts.positiveButton, resellersAlerts.negativeButton);}));
					
				}
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
								
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				
				if(photoEnabled){
					if(GUILayout.Button(photoButton, GUILayout.Height(bheight), GUILayout.Width(bwidth))){
						Debug.Log("CHEESE!");
						Camera.main.GetComponent<Screenshot>().TakeScreenshot();
						}
					
					}
				else GUILayout.Button(noPhotosButton, GUILayout.Height(bheight), GUILayout.Width(bwidth));
				
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				}
			

			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.EndArea();
			}
		}
	
	/// <summary>
	/// Opens the panel and makes its rank the controller's current rank, so Escape is routed here;
	/// it also advances the tutorial when it is on step 5.
	/// </summary>
	public void pop(){
		transition(InfoStatus.SHOWN);
		controller.setRank(rank);
		if(tutorial.tutorialMode() && tutorial.activeStep() == 5) tutorial.moveOn(1);
		}
	
	/// <summary>
	/// Both rectangles tween for one second. SHOWN and HIDDEN record the status at once, while
	/// FLAG_ONLY records it only when the panel move completes, through setInfoStatus with the
	/// status as its parameter, so until then dragging and Escape still treat the panel as shown.
	/// </summary>
	void transition(InfoStatus status){
		Hashtable options = new Hashtable();
		options.Add("ease", LeanTweenType.easeInOutExpo);
		switch (status){
			case InfoStatus.SHOWN:
				LeanTween.move(infoTab, TAB_SHOWN_POSITION, 1F, options);
				LeanTween.move(infoPanel, BODY_SHOWN_POSITION, 1F, options);
				setInfoStatus(status);
				break;
			
			case InfoStatus.FLAG_ONLY:
				LeanTween.move(infoTab, TAB_FLAG_POSITION, 1F, options);
				options.Add("onComplete", "setInfoStatus");
				options.Add("onCompleteTarget", gameObject);
				options.Add("onCompleteParam", status);
				LeanTween.move(infoPanel, BODY_FLAG_POSITION, 1F, options);
				break;
			
			case InfoStatus.HIDDEN: 
				LeanTween.move(infoTab, TAB_HIDDEN_POSITION, 1F, options);
				LeanTween.move(infoPanel, BODY_HIDDEN_POSITION, 1F, options);
				setInfoStatus(status);
				break;
			
			}
		}
	
	/// <summary>
	/// Activating brings the panel to its collapsed tab and deactivating slides tab and panel off
	/// the screen; the flag also switches input and drawing on or off.
	/// </summary>
	public void activate(bool status){
		activated = status;
		if(status) transition(InfoStatus.FLAG_ONLY);
		else transition(InfoStatus.HIDDEN);
		}
		
	public void setInfoStatus(InfoStatus status){
		currentInfoStatus = status;
		}
	
	/// <summary>
	/// Photos are allowed while the target is detected, tracked or extended-tracked; any other
	/// status turns them off.
	/// </summary>
	public void OnTrackableStateChanged( TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus ){
		photoEnabled = (newStatus == TrackableBehaviour.Status.TRACKED
						|| newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED
						|| newStatus == TrackableBehaviour.Status.DETECTED);
		}
	
	}
