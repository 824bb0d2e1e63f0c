/*
 * Draws a horizontally scrolling row of preview buttons, one per category, sorted by name on every
 * GUI pass; a pressed button opens that category in subcatview and may advance the tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class Categories : IView {

	public ViewsController subcatview;
	public TutorialController tutorial;
	public int timeOrder = 1;
	List<string> categories;
	
	void OnGUI (){
		
		if(debugMode) view.initialize();
		GUI.depth = view.depth;
		GUILayout.BeginArea(view.rect(), background);
		GUI.skin = scrollbarStyle;
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginHorizontal();
		
		categories = controller.getCategories();
		categories.Sort();
		
		foreach(string category in categories){
					
			if(GUILayout.Button(controller.getPreview(category), buttonBackground, GUILayout.Height(view.rect().height), GUILayout.Width(view.rect().height * view.buttonsWidth))
				&& controller.getCurrentRank() == view.rank){
				subcatview.pop(category);
				if(tutorial.tutorialMode() && tutorial.activeStep() == timeOrder) tutorial.moveOn(1);
				}
			}

		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();		
		GUILayout.EndArea();
		}
	}
