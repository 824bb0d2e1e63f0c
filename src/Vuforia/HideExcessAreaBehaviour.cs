/*
 * Empty subclass that gives the abstract hide-excess-area behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
    {

    }
}
