/*
 * Base tutorial overlay drawn in immediate-mode GUI. Start converts inspector values into screen
 * rectangles, and OnGUI draws the texture and a text label at the given depth every frame while
 * the component is enabled.
 */
using UnityEngine;

public class TutorialView : MonoBehaviour {
    public int depth = 0;
    public float x = 0;
    public float y = 0;
    public float widthDivisor = 0;
    public float heightDivisor = 0;
    public float width = 0;
    public float height = 0;
    public Texture2D texture;
    public ScaleMode scaleMode;
    public GUIStyle textStyle;
    public float textWidthDivisor = 5;
    public float textHeightDivisor = 7;
    public string text = "YOLO";

    protected Rect rect;
    protected Rect textBox;
    protected float textWidth = 0;
    protected float textHeight = 0;
    
    // Use this for initialization
    void Start()
    {
        this.textStyle.fontSize = Screen.height / 30;
        // Divisors give positions as fractions of the screen; a zero divisor places the edge at 0.
        x = widthDivisor == 0 ? 0 : Screen.width / widthDivisor;
        y = heightDivisor == 0 ? 0 : Screen.height / heightDivisor;

        // Sizes are given on a 2048 by 1536 reference and scaled; zero means the full screen, e.g.
        // width 512 on a 1024-wide screen becomes 256.
        width = width == 0 ? Screen.width : (width * Screen.width) / 2048;
        height = height == 0 ? Screen.height : (height * Screen.height) / 1536;

        textWidth = Screen.width / textWidthDivisor;
        textHeight = Screen.height / textHeightDivisor;

        rect = new Rect(x, y, width, height);
        if (textHeightDivisor != 0)
        {
            // The label box ends at x, to the left of the image.
            textBox = new Rect(x - textWidth, y, textWidth, textHeight);
        }
        else
        {
            textBox = new Rect(x - textWidth, y, textWidth, height);
        }
    }

    void OnGUI()
    {
        GUI.depth = depth;
        GUI.DrawTexture(this.rect, this.texture, this.scaleMode, true);
        GUI.Label(this.textBox, text.Replace("\\n", "\n"), this.textStyle);
    }

    public void enableStep(bool enable)
    {
        this.enabled = enable;
    }
}
