/*
 * Positions a tutorial callout just above another GUI element, using that element's view divisors
 * to find its horizontal middle.
 */
using UnityEngine;

public class TutorialStep : TutorialView {
    public IView guiElement;
    public float xDisplacement;

	// Use this for initialization
	void Start () {
        this.textStyle.fontSize = Screen.height / 30;
        height = (height * Screen.height) / 1536;
        width = (width * Screen.width) / 2048;

        // Example: on a 1024-wide screen with view.x 4 and widthDivisor 8, x is 256 + 64 = 320.
        x = Screen.width / guiElement.view.x + (Screen.width / guiElement.view.widthDivisor / 2);
        y = Screen.height / guiElement.view.y - height;
        if(xDisplacement != 0)
        {
            x = x + Screen.width / xDisplacement;
        }
        textWidth = Screen.width / this.textWidthDivisor;
        textHeight = Screen.height / this.textHeightDivisor;

        rect = new Rect(x, y, width, height);
        textBox = new Rect(x, y - textHeight, textWidth, textHeight);
	}	
}
