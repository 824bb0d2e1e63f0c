/*
 * Final tutorial panel that lays out its image like the base view, but centers the text box
 * vertically on y. It draws two rows, each an icon beside its text, for the resellers and photos
 * hints. Icon sizes are scaled from a 2048 by 1536 reference screen, and the info panel is popped
 * when the view starts.
 */
using UnityEngine;

public class TutorialLast : TutorialView {
    public Texture2D resellersTexture;
    public Texture2D photosTexture;
    public float photosHeight;
    public float photosWidth;
    public float resellersHeight;
    public float resellersWidth;
    public string resellersText;
    public string photosText;
	public InfoPanelView info;
	
    // Use this for initialization
	void Start () {
        this.textStyle.fontSize = Screen.height / 30;
        x = widthDivisor == 0 ? 0 : Screen.width / widthDivisor;
        y = heightDivisor == 0 ? 0 : Screen.height / heightDivisor;

        width = width == 0 ? Screen.width : (width * Screen.width) / 2048;
        height = height == 0 ? Screen.height : (height * Screen.height) / 1536; 

        
        textWidth = Screen.width / textWidthDivisor;
        textHeight = Screen.height / textHeightDivisor;

        rect = new Rect(x, y, width, height);
		// The text box sits left of x and is centered vertically on y by offsetting half its
		// height.
		textBox = new Rect(x - textWidth, y - textHeight/2, textWidth, textHeight);

        photosHeight = photosHeight * Screen.height / 1536;
        // Example: photosWidth 200 on a 1024-pixel-wide screen becomes 100.
        photosWidth = photosWidth * Screen.width / 2048;

        resellersHeight = resellersHeight * Screen.height / 1536;
        resellersWidth = resellersWidth * Screen.width / 2048;

		info.pop();
    }
	
	void OnGUI () {
        GUI.depth = depth;
        GUI.DrawTexture(this.rect, this.texture, this.scaleMode, true);

        GUILayout.BeginArea(textBox);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Label(resellersTexture, GUILayout.Width(resellersWidth), GUILayout.Height(resellersHeight));
        // Literal backslash-n sequences typed in the inspector become real line breaks.
        GUILayout.Label(resellersText.Replace("\\n", "\n"), this.textStyle);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(photosTexture, GUILayout.Width(photosWidth), GUILayout.Height(photosHeight));
        GUILayout.Label(photosText.Replace("\\n", "\n"), this.textStyle);
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        GUILayout.EndArea();
	}
}
