/*
 * Search button that opens the touch keyboard filled with the last search. Once the keyboard is
 * done and not cancelled, non-empty text sets the background and category views to rank 0, pops
 * the results view with the text and resets this label.
 */
using UnityEngine;

public class Research : IView {

   public ViewsController resview;
   public IView bg;
   public IView categories;

   public string searchString = "SEARCH";

   private TouchScreenKeyboard keyboard;
   private string searchedText;



   private void Update() {

   }



   private void OnGUI() {
      if (debugMode) {
         view.initialize();
      }

      background.padding.right = -(int)view.rect().width / 3 ;
      GUI.depth = view.depth;

      if (GUI.Button(view.rect(), view.text.ToUpper(), background)) {
         keyboard = TouchScreenKeyboard.Open(searchedText, TouchScreenKeyboardType.Default);
      }

      if (keyboard != null && keyboard.done && !keyboard.wasCanceled) {
         searchedText = keyboard.text;

         if (keyboard.text != string.Empty) {
            bg.show(0);
            categories.show(0);

            resview.pop(searchedText);
            view.text = searchString;
         }

         // Cleared so a finished keyboard is handled only once.
         keyboard = null;
      }
   }
}
