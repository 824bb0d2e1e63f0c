/*
 * Empty subclass that gives the abstract virtual button behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
