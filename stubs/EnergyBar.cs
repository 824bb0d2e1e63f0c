// Stand-in for the Energy Bar Toolkit asset's EnergyBar: a bar whose 0..1 value SetValueF sets, drawn
// on the screen as a label with the value in percent.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public float valueF;
    public GUIStyle style;

    public void SetValueF(float value) => valueF = value;

    void OnGUI() =>
        GUI.Label(new Rect(Screen.width / 4, Screen.height * 3 / 4, Screen.width / 2, Screen.height / 20),
            "[" + new string('#', (int)(valueF * 20)).PadRight(20, '.') + "] " + (int)Math.Round(valueF * 100) + "%", style);
}

namespace Mad2D
{
    /// The asset's own namespace: imported by the scripts, nothing used from it.
    internal static class Package { }
}
