/*
 * Empty subclass that gives the abstract word behaviour a usable component.
 */
using UnityEngine;

namespace Vuforia
{
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
