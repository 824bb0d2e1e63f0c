/*
 * Empty subclass that gives the abstract turn off behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class TurnOffBehaviour : TurnOffAbstractBehaviour
    {
    }
}
