/*
 * Empty subclass that gives the abstract image target behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}
