/*
 * Plays a shutter sound, then at the end of the current frame calls
 * ScreenshotManager.SaveScreenshot with fixed name arguments and the png type. Waiting for the end
 * of the frame lets rendering of that frame finish before the save is requested.
 */
using UnityEngine;
using System.Collections;


public class Screenshot : MonoBehaviour {
    public string screenshotsFolder = string.Empty;
    public AudioClip photoShutterAudio;
    private string screenshotsPath;
    private string screenshotInQueue;
    private bool screenshotDone;

    public AlertText photoAlerts;

    private void Start() {
        screenshotsPath = Application.persistentDataPath + "/" + screenshotsFolder;
    }

    public void TakeScreenshot () {
        AudioSource.PlayClipAtPoint (photoShutterAudio, transform.position);
        StartCoroutine (_Screenshot());
    }

    private IEnumerator _Screenshot () {
        yield return new WaitForEndOfFrame();
		ScreenshotManager.SaveScreenshot("Galnevex", "Galnevex", "png");
    }
}
