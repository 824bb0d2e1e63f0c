/*
 * Draws the tutorial image and a button that advances the controller, labelled with text before
 * step 6 and with endText from step 6 on.
 */
using UnityEngine;

public class TutorialSkipButton : TutorialView {
    public TutorialController controller;
    public string endText = "END";

	void OnGUI () {
        GUI.depth = depth;
        GUI.DrawTexture(this.rect, this.texture, this.scaleMode, true);
        if(controller.activeStep() < 6)
        {
            // Clicking either label calls moveOn with its default of one step.
            if (GUI.Button(this.textBox, text.Replace("\\n", "\n"), this.textStyle))
            {
                controller.moveOn();
            }
        }
        else
        {
            if (GUI.Button(this.textBox, endText.Replace("\\n", "\n"), this.textStyle))
            {
                controller.moveOn();
            }
        }
	}
}
