/*
 * Empty subclass that gives the abstract prop behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class PropBehaviour : PropAbstractBehaviour
    {
    }
}
