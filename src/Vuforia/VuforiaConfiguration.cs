/*
 * Empty subclass that gives the abstract Vuforia configuration a usable asset type.
 */
using UnityEngine;

namespace Vuforia
{
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {
    }
}
