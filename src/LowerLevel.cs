/*
 * Label captioned as search results. A click acts only while its element is hidden: it broadcasts
 * show with rank 0 to its siblings, then sets its own rank on the controller, itself and the body
 * view.
 */
using UnityEngine;





public class LowerLevel : LabelView {

   public IView body ;

   public string searchResultsString = "Search results for: ";



   private void Update() {

   }



   private void OnGUI() {
      if (debugMode) {
         view.initialize();
      }

      GUI.depth = view.depth;

      trimText();

      if (GUI.Button(view.rect(), searchResultsString + trimmedText.ToUpper(), background)) {
         if (!view.render()) {
            transform.parent.BroadcastMessage("show", 0);

            controller.setRank(view.rank);

            view.show(view.rank);
            body.show(view.rank);
         }
      }
   }
}
