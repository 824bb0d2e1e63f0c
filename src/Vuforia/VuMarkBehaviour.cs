/*
 * Empty subclass that gives the abstract VuMark behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class VuMarkBehaviour : VuMarkAbstractBehaviour
    {
    }
}
