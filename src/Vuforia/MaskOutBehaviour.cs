/*
 * When Vuforia is enabled, Start puts maskMaterial in every material slot of this object's
 * renderer: directly as the shared material when there is one slot, otherwise as an array holding
 * it once per slot.
 */
using UnityEngine;

namespace Vuforia
{
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                var r = GetComponent<Renderer>();
                // The sharedMaterials array is read only to count slots, which makes no copies of
                // the materials; sharedMaterials then replaces them.
                var rendererSharedMaterialCount = r.sharedMaterials.Length;
                if (rendererSharedMaterialCount == 1)
                {
                    r.sharedMaterial = maskMaterial;
                }
                else
                {
                    var maskMaterials = new Material[rendererSharedMaterialCount];
                    for (var i = 0; i < rendererSharedMaterialCount; i++)
                    {
                        maskMaterials[i] = maskMaterial;
                    }
                    r.sharedMaterials = maskMaterials;
                }
            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}
