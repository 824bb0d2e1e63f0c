/*
 * Empty subclass that gives the abstract reconstruction-from-target behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
    {
    }
}
