/*
 * Empty subclass that gives the abstract cylinder target behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
