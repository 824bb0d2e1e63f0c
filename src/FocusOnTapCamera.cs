/*
 * Tries to put the Vuforia camera into continuous autofocus at start and after each resume. If the
 * device refuses that mode, a finished touch that no GUI control owns asks for a single focus pass
 * instead.
 */
using UnityEngine;
using Vuforia;

public class FocusOnTapCamera : MonoBehaviour {
    private bool isContinuousFocusAvailable;

    private void Start() {
        if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
            isContinuousFocusAvailable = true;
        }
    }

    private void Update() {
        if (Input.touchCount > 0) {
            // Only the first touch is checked, and only when it ends; a hotControl of zero means
            // no immediate-mode GUI control has claimed the touch, so tapping a button does not
            // refocus.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && !isContinuousFocusAvailable && GUIUtility.hotControl == 0) {
                CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
            }
        }
    }

    private void OnApplicationPause(bool pause) {
        if (!pause && CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
            isContinuousFocusAvailable = true;
        }
    }
}
