/*
 * Lists the controller's objects for the element's text as a scrollable row of image buttons. The
 * area and scroll view open and close on every pass, so only the buttons depend on rendering. A
 * click at this panel's rank instantiates the object, pops the products view with its shown name
 * and logs it. On tutorial step timeOrder it also moves the tutorial on by one.
 */
using UnityEngine;
using System.Collections.Generic;





public class Subcategories : IView {

   public ViewsController productsview;
   public TutorialController tutorial ;

   public int timeOrder = 2 ;

   private List<GameObject> objects;





   private void OnGUI() {
      GUI.depth = view.depth;

      if (debugMode) {
         view.initialize();
      }

      GUILayout.BeginArea(view.rect(), background);

      GUI.skin = scrollbarStyle;

      scrollPosition = GUILayout.BeginScrollView(scrollPosition);

      GUILayout.BeginHorizontal();

      if (view.render()) {
         objects = controller.getObjects(view.text);

         // A null list leaves the row empty.
         if (objects != null) {
            foreach (var go in objects) {
               if (GUILayout.Button(go.GetComponent<Info>().lowRender, buttonBackground, GUILayout.Height(view.rect().height), GUILayout.Width(view.rect().height * view.buttonsWidth))) {
                  if (controller.getCurrentRank() == view.rank) {
                     controller.instantiate(go);
                     productsview.pop(go.GetComponent<Info>().shownName);

                     Debug.Log("Instantiated: " + go.GetComponent<Info>().name);

                     if (tutorial.tutorialMode() && tutorial.activeStep() == timeOrder) {
                        tutorial.moveOn(1);
                     }
                  }
               }
            }
         }
      }

      GUILayout.EndHorizontal();
      GUILayout.EndScrollView();
      GUILayout.EndArea();
   }
}
