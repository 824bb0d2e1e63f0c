/*
 * While its element renders, each GUI pass reloads the controller's variations and shows them as a
 * scrollable row of image buttons. A click counts only when the controller's current rank equals
 * this panel's rank. It then selects that variation, and if the tutorial is on step timeOrder,
 * moves it on by two when the viewfinder target is tracked, or by one otherwise.
 */
using UnityEngine;
using System.Collections.Generic;





public class Products : IView {

   public TutorialController tutorial;
   public Viewfinder target;

   private List<Variation> variations;

   /// <summary>
   /// Tutorial step at which picking a variation advances the tutorial.
   /// </summary>
   public int timeOrder = 3 ;





   private void OnGUI() {
      if (debugMode) {
         view.initialize();
      }

      GUI.depth = view.depth;

      if (view.render()) {
         GUI.depth = view.depth;

         GUILayout.BeginArea(view.rect(), background);

         GUI.skin = scrollbarStyle;

         scrollPosition = GUILayout.BeginScrollView(scrollPosition);

         GUILayout.BeginHorizontal();

         variations = controller.getVariations();

         for (int i = 0; i < variations.Count; i++) {
            // Render buttons and check them
            if (GUILayout.Button(variations[i].highRender, buttonBackground, GUILayout.Height(view.rect().height), GUILayout.Width(view.rect().height * view.buttonsWidth))) {
               if (controller.getCurrentRank() == view.rank) {
                  controller.at(i);

                  if (tutorial.tutorialMode() && tutorial.activeStep() == timeOrder ) {
                     if (target.isTrackableFound) {
                        tutorial.moveOn(2);
                     } else {
                        tutorial.moveOn(1);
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
}
