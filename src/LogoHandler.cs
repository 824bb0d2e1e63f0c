using System;
using UnityEngine;

/// <summary>
/// This class provides the possibility to draw a company logo on the screen with a specified horizontal and vertical offset.
/// </summary>
[System.Serializable]
public class LogoHandler : MonoBehaviour
{
	// the distance between the screen border and the logo
	public float padding;

	// the realwidth / realheight ratio of the background image
	public float realWidthLogo;
	public float realHeightLogo;

	// vertical scaling of background in relation to screen height
	public float logoScale;

	// the logo
	public Texture2D logoTexture;

	// style
	public GUIStyle logoStyle;

	// where to show the credits
	public CreditsHandler credits;

	// rect
	private ObjectController controller;
	private Rect logoRect;

	// which rank / depth it has, can be used in other classes
	public int depth = 9;
	
	// the rank passed to the controller when the credits are shown
	public int rank = 5;



	private void Start ()
	{
		// needed for multiple interactions
		controller = 
			GameObject.Find("ImageTarget").GetComponent<ObjectController> ();


		// set up rects relative to screen height
		float height = Screen.height / logoScale;
		// Keeps the logo ratio, e.g. 800 / 8 = 100 high at 2:1 gives 200 wide.
		float width = height * realWidthLogo / realHeightLogo;

		// Padding moves the logo only sideways; it always touches the top edge.
		logoRect = new Rect (padding, 0, width, height);
	}

	private void OnGUI()
	{
		GUI.depth = depth;
		GUI.DrawTexture (logoRect, logoTexture, ScaleMode.ScaleToFit);

		// An invisible button over the drawn logo makes the whole logo tappable.
		if(GUI.Button (logoRect, string.Empty, logoStyle))
		{
			if( credits != null )
			{
				credits.Show ();

				// Sets the rank only when credits exist; CreditsHandler.Hide puts it back to 0.
				controller.setRank( rank );
			}
			
			Debug.Log("Credits Show fired");
		}
	}

}
