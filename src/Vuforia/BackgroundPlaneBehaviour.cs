/*
 * Empty subclass that gives the abstract background plane behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {

    }
}
