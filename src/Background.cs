/*
 * Closes the surrounding views when the user taps outside this view's rectangle, or when no tap
 * has landed inside it for timerSeconds, by broadcasting toTab to the parent's hierarchy; it also
 * draws the view's background.
 */
using UnityEngine;

public class Background : IView {
	
	float lastTouch;
	bool closed = true;
	public TutorialController tutorial;
	public bool timer = true;
	public int timerSeconds = 5;
	
	void Update(){
		
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){	
				Debug.Log("Touch coordinates: " + Input.GetTouch(0).position);
				// Touch positions count y from the bottom of the screen while GUI rectangles count
				// it from the top, so y is flipped before the hit test.
				Vector2 pos = Input.GetTouch(0).position; pos.y = Screen.height - pos.y;
				if(!view.rect().Contains(pos)) {					
					transform.parent.BroadcastMessage("toTab");
					closed = true;
					if(tutorial.tutorialMode() && tutorial.activeStep() == 3){
						tutorial.enableStep(3, false);
						tutorial.enableStep(4, true);
						}
					}
				else{
					lastTouch = Time.time;
					closed = false;
					}
				}
			}
		else if(timer &&  Time.time - lastTouch > timerSeconds && !closed) {
			closed = true;
			transform.parent.BroadcastMessage("toTab");
			Debug.Log("Closing...");
			}
		}
		
	
	void OnGUI(){
		if(debugMode) view.initialize();
		GUI.depth = view.depth;
		GUILayout.BeginArea(view.rect(), background);
		GUILayout.EndArea();
		}
	
	}
