/*
 * Empty subclass that gives the abstract reconstruction behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class ReconstructionBehaviour : ReconstructionAbstractBehaviour
    {
    }
}
