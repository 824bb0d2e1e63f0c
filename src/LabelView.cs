/*
 * Draws a label button with text cut to maxChars; a click broadcasts show with its rank to its
 * siblings and sets the controller to that rank.
 */
using UnityEngine;





public class LabelView : IView {

   public int maxChars = 12;

   protected string trimmedText = string.Empty;



   private void Update() {

   }



   private void OnGUI() {
      if (debugMode) {
         view.initialize();
      }

      GUI.depth = view.depth;

      trimText();

      if (GUI.Button(view.rect(), trimmedText.ToUpper(), background)) {
         transform.parent.BroadcastMessage("show", view.rank);

         controller.setRank(view.rank);
      }
   }



   /// <summary>
   /// With maxChars 12, a 15-character text keeps its first 9 characters plus three dots, 12 in
   /// all.
   /// </summary>
   protected void trimText() {
      if (view.text.Length > maxChars) {
         trimmedText = view.text.Substring(0, maxChars - 3);
         trimmedText += "...";
      } else {
         trimmedText = view.text;
      }
   }
}
