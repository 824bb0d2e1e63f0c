/*
 * Base panel behaviour around an IGUIElement. Start initializes the element and sizes both styles'
 * fonts from screen width, and Update scrolls the element horizontally by touch drag while it
 * renders. show, toTab and updatePosition pass straight to the element; pop also sets its text and
 * syncs the controller's rank, but does nothing while the element is tweening.
 */
using UnityEngine;





public class IView : MonoBehaviour {

   public IGUIElement view;
   public ObjectController controller;
   public GUIStyle background, buttonBackground;
   public GUISkin scrollbarStyle;
   public bool debugMode ;

   protected Vector2 scrollPosition = Vector2.zero;





   private void Update() {
      if (view.render()) {
         if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved) {
            // Dragging moves the scroll three times as far as the finger, against its direction.
            scrollPosition.x -= Input.touches[0].deltaPosition.x * 3;
         }
      }
   }



   private void Start() {
      view.initialize();

      // Example: a width of 1920 gives min(32, 18) = 18, times 1.5 above 1280, so 27.
      background.fontSize = (int)(Mathf.Min(Screen.width / 60, 18) * (1 + (Screen.width > 1280 ? 0.5 : 0)));
      buttonBackground.fontSize = (int)(Mathf.Min(Screen.width / 60, 18) * (1 + (Screen.width > 1280 ? 0.5 : 0)));
   }



   public void pop(string text) {
      if (!LeanTween.isTweening(view.LT())) {
         view.text = text;
         view.show(view.rank);

         controller.setRank(view.rank);
      }
   }



   public void show(int rank) {
      view.show(rank);
   }



   public void toTab() {
      view.toTab();
   }



   public void updatePosition() {
      view.updatePosition();
   }
}
