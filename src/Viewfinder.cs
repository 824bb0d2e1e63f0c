/*
 * Draws a centered viewfinder square with help text until a product is selected and the image
 * target is tracked, plus a button that offers to open tagURL. Start computes the square and
 * button rectangles once. The Vuforia callback keeps isTrackableFound current, and
 * setProductSelected supplies the other condition.
 */
using UnityEngine;
using Vuforia;

public class Viewfinder : MonoBehaviour, ITrackableEventHandler {

	public Texture2D viewfinder, tagButton;
	public string tagHelpText, objectHelpText, tagURL;
	public float viewfinderScale;
	public GUIStyle helpTextStyle, tagButtonStyle;
	public float viewfinderRealSide, tagButtonRealSide;
	public TutorialController tutorial;
	public AlertText alerts;
	
	public bool isTrackableFound;
	bool isProductSelected;
	
	Rect viewfinderRect, tagButtonRect;

	
	void Start () {
		// The square's side is the screen width divided by viewfinderScale, centered both ways; at
		// 1920 by 1080 with scale 4 it is 480 px, placed at x 720 and y 300.
		float side = Screen.width / viewfinderScale;
		viewfinderRect = new Rect((Screen.width - side) / 2, (Screen.height - side) / 2, side, side);
		
		// With a side of 480, the button's center lies about 32 px left of the square's right edge
		// and the button is about 104 px square; its bottom sits 5 px above the point a quarter of
		// the way down the square.
		float tagB_X = viewfinderRect.x + side - side * ((2-Mathf.Sqrt(3))/4);
		float tagB_side = side * 149 / 688;
		float tagB_startX = tagB_X - tagB_side/2;
		
		float tagB_Y = viewfinderRect.y + side/4;
		float tagB_startY = tagB_Y - 5F - tagB_side;
		
		tagButtonRect = new Rect(tagB_startX, tagB_startY, tagB_side, tagB_side);
		
		GameObject.Find("ImageTarget").GetComponent<ImageTargetBehaviour>().RegisterTrackableEventHandler(this);
		
		// The 0.5 factor makes the product a double, hence the cast: a width of 1920 gives min(54,
		// 28) times 1.5, which is 42, while a width of 800 gives 22.
		helpTextStyle.fontSize = (int) (Mathf.Min(Screen.width / 35, 28) * (1 + (Screen.width > 1280 ? 0.5 : 0)));
		}
	
	void Update () {
		
	}
	
	void OnGUI(){
		if(!isTrackableFound || !isProductSelected){
			// In Unity's GUI a higher depth is drawn further back, so 1000 keeps the viewfinder
			// behind GUI layers with lower depths.
			GUI.depth = 1000;
			GUI.DrawTexture(viewfinderRect, viewfinder, ScaleMode.ScaleToFit, true);
			// Without a selected product the object help is shown, otherwise the tag help; in
			// both, a backslash followed by n becomes a line break.
			if(!isProductSelected)	GUI.Label(viewfinderRect, objectHelpText.Replace("\\n","\n"), helpTextStyle);
			else GUI.Label(viewfinderRect, tagHelpText.Replace("\\n","\n"), helpTextStyle);
			
			if(GUI.Button(tagButtonRect, tagButton, tagButtonStyle)){
				AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject objActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				AndroidJavaClass alertClass = new AndroidJavaClass("com.dranebex.utilities.AlertHelper");
				objActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {			
					alertClass.CallStatic("openURLAlert",objActivity, tagURL, alerts.title, alerts.message, alerts.positiveButton, alerts.negativeButton);}));
				}
			}
		
		}
	
	public void OnTrackableStateChanged( TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus ){
		if( newStatus == TrackableBehaviour.Status.TRACKED
						|| newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED
						|| newStatus == TrackableBehaviour.Status.DETECTED) {
			isTrackableFound = true;
			// The tutorial moves from step 4 to step 5 only when the target is found after a
			// product has already been selected.
			if(tutorial.tutorialMode() && tutorial.activeStep() == 4 && isProductSelected) {
				tutorial.enableStep(4, false);
				tutorial.enableStep(5, true);
				}
			}
			
		else isTrackableFound = false;
	
		}
		
	public void setProductSelected(bool selected){
		isProductSelected = selected;
		}
}
