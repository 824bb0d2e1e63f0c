// Stand-in for the Vuforia engine: trackables whose status the camera sets as it sees or loses the
// marker (OnTrackerUpdate, the host's side), the camera device's focus modes, the behaviour component
// factory and the abstract behaviours the project's Vuforia folder extends.
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public abstract class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        readonly List<ITrackableEventHandler> handlers = new();

        public Status CurrentStatus { get; private set; }
        /// The target's name in the loaded dataset.
        public string TrackableName { get; set; }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler) => handlers.Add(trackableEventHandler);

        /// The camera saw or lost the marker: every registered handler hears the change.
        public void OnTrackerUpdate(Status newStatus)
        {
            var previous = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (var h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        /// The modes the device's camera takes; without continuous autofocus unless the host adds it.
        public List<FocusMode> supportedModes = new() { FocusMode.FOCUS_MODE_NORMAL };

        /// <summary>
        /// Support here comes only from the public supportedModes list, which tests can edit, and
        /// each call is logged. In Vuforia the answer comes from the device camera.
        /// </summary>
        public bool SetFocusMode(FocusMode mode)
        {
            var taken = supportedModes.Contains(mode);
            Debug.Log("Focus mode " + mode + (taken ? " set" : " not supported"));
            return taken;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class FactorySetter : Attribute { }

    public static class VuforiaRuntimeUtilities
    {
        /// <summary>
        /// Always true in this stub; in Vuforia it reports whether Vuforia is enabled for the
        /// project, so code behind this check always runs here.
        /// </summary>
        public static bool IsVuforiaEnabled() => true;
    }

    public static class BehaviourComponentFactory
    {
        public static IBehaviourComponentFactory Instance { get; set; }
    }

    public interface IBehaviourComponentFactory
    {
        MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
        VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
        TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
        ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
        MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
        CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
        WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
        TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject);
        ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject);
        VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject);
        VuforiaAbstractConfiguration CreateVuforiaConfiguration();
    }

    public abstract class VuforiaAbstractConfiguration : ScriptableObject { }

    public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }

    public abstract class MaskOutAbstractBehaviour : MonoBehaviour
    {
        public Material maskMaterial;
    }

    public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public abstract class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class CylinderTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
    public abstract class MultiTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class ObjectTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class PropAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
    public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
    public abstract class SurfaceAbstractBehaviour : MonoBehaviour { }
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
    public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
    public abstract class WordAbstractBehaviour : MonoBehaviour { }
    public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
    public abstract class VuMarkAbstractBehaviour : MonoBehaviour { }
}
