/*
 * Passes a text message to every IView component on this GameObject by calling its pop.
 */
using UnityEngine;

public class ViewsController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void pop (string text) {
		IView[] views = GetComponents<IView>();
		foreach (IView view in views) {
			view.pop(text);
		}
	}
}
