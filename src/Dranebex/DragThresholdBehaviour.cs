/*
 * Runs once when the object starts and scales the current event system's drag threshold by screen
 * density relative to 160 dpi.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dranebex
{
    /// <summary>
    /// Ajustará o limiar de arrastar de acordo com a densidade de pixels da tela. Quanto maior
    /// a densidade, mais longo será o arrasto para que o sistema de eventos o interprete como tal.
    /// </summary>
    public class DragThresholdBehaviour : UnityEngine.MonoBehaviour
    {
        void Start()
        {
            var threshold = EventSystem.current.pixelDragThreshold;
            // For example, 10 px at 320 dpi becomes 20 px. Max keeps the original value when the
            // density is below 160 or unknown.
            EventSystem.current.pixelDragThreshold = Mathf.Max(threshold, (int)(threshold * Screen.dpi / 160));
        }
    }
}
