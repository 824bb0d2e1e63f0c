/*
 * Empty subclass that gives the abstract text recognition behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class TextRecoBehaviour : TextRecoAbstractBehaviour
    {
    }
}
