/*
 * Empty subclass that gives the abstract surface behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class SurfaceBehaviour : SurfaceAbstractBehaviour
    {
    }
}
