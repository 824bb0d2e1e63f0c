/*
 * Empty subclass that gives the abstract multi-target behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
    {
    }
}
