/*
 * While its element renders, each GUI pass runs controller.search on the element's text and shows
 * the hits as a scrollable row of low-resolution image buttons. A click instantiates the object
 * only when the controller's current rank equals this panel's rank. An empty result shows
 * noResultsString instead.
 */
using UnityEngine;
using System.Collections.Generic;





public class SearchResults : IView {

   public string noResultsString = "No results.";

   private List<GameObject> results;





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

         results = controller.search(view.text);

         if (results.Count != 0) {
            foreach (var resultGO in results) {
               if (GUILayout.Button( resultGO.GetComponent<Info>().lowRender, buttonBackground, GUILayout.Height(view.rect().height), GUILayout.Width(view.rect().height * view.buttonsWidth))) {
                  if (controller.getCurrentRank() == view.rank) {
                     controller.instantiate(resultGO);
                  }
               }
            }
         } else {
            // The label takes the row height, so an empty panel is as tall as a full one.
            GUILayout.Label(noResultsString, buttonBackground, GUILayout.Height(view.rect().height));
         }

         GUILayout.EndHorizontal();
         GUILayout.EndScrollView();
         GUILayout.EndArea();
      }
   }
}
