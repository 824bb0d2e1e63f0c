/*
 * Empty subclass that gives the abstract cloud recognition behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {

    }
}
