/*
 * Empty subclass that gives the abstract object target behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
    {
    }
}
