/*
 * Reads the LoadingScene's progress on every GUI pass, passes it to the EnergyBar on this object,
 * and once it reaches 0.5 tells the scene to switch after a one-second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarLoadingScene : MonoBehaviour {

	public LoadingScene scene;

	// Set once the switch is on its way, so that later GUI passes do not start it again.
	private bool changing = false;

	// Could run some more complicated initialization code here.
	void Start () {
	
	}	
	
	// Called once per frame.
	void Update () {
		
	}

	// Polls the loading progress of the scene and shows it on the energy bar.
	void OnGUI() {
		float value = scene.getProgress ();
		// A value of -1 is not shown on the bar, and being below 0.5 it does not start the scene
		// switch either.
		if (value != -1) {
			gameObject.GetComponent<EnergyBar>().SendMessage ("SetValueF", value);
			Debug.Log ("Loading progress: " + value);
		}
		if (value >= 0.5f && !changing) {
			changing = true;
			StartCoroutine (WaitThenChange ());
		}
	}
	
	// Waits to give the UI a chance to show the progress and for the user to see it before loading the level.
	IEnumerator WaitThenChange() {
		yield return new WaitForSeconds (1);
		scene.activateSceneChange();
	}
}
