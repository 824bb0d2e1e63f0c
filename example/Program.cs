// The start: plays the Unity player's part. It builds the scenes, runs the frame loop and relays the
// device, one command a line on standard input, until the input ends or the app quits.
using System.Globalization;
using UnityEngine;
using Vuforia;

// The list below names every command the switch handles; a command whose guard fails is reported
// as skipped rather than run.
Console.WriteLine("Commands: tap X Y, drag X Y DX DY, back, type TEXT, cancel, answer positive|negative,");
Console.WriteLine("marker TRACKED|DETECTED|EXTENDED_TRACKED|NOT_FOUND, pause, resume, wait SECONDS, screen.");
Scenes.Boot();
string line;
// The loop stops once Player.quit is set or ReadLine returns null at the end of input, and each
// line is handled completely before the next one is read.
while (!Player.quit && (line = Console.ReadLine()) != null)
{
    // The split keeps at most two parts, so "type" gets its text with inner spaces intact: "drag
    // 10 20 5 -3" gives "drag" and "10 20 5 -3".
    var words = line.Trim().Split(' ', 2);
    var rest = words.Length > 1 ? words[1] : "";
    // Parsing uses the invariant culture, so "1.5" reads the same under any locale. A word that
    // fails to parse becomes NaN rather than 0, so "tap 10 x" yields [10, NaN], fails the tap
    // guard and reaches default.
    float[] n = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)
        .Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
    switch (words[0])
    {
        case "tap" when n.Length == 2 && !n.Any(float.IsNaN): Player.Tap(n[0], n[1]); break;
        case "drag" when n.Length == 4 && !n.Any(float.IsNaN): Player.Drag(n[0], n[1], n[2], n[3]); break;
        case "back": Player.Back(); break;
        case "type" when TouchScreenKeyboard.visible != null: Player.Type(rest); break;
        case "cancel" when TouchScreenKeyboard.visible != null: Player.Type(null); break;
        case "answer" when Player.dialog != null && rest is "positive" or "negative": Player.Answer(rest == "positive"); break;
        // Enum.TryParse matches the status names case-sensitively. The frame afterwards lets the
        // scripts react to the tracking change before the next command.
        case "marker" when Enum.TryParse<TrackableBehaviour.Status>(rest, out var status) && GameObject.Find("ImageTarget") is GameObject target:
            target.GetComponent<TrackableBehaviour>().OnTrackerUpdate(status);
            Player.Frame();
            break;
        case "pause": Player.Pause(true); break;
        case "resume": Player.Pause(false); break;
        case "wait" when n.Length == 1 && n[0] >= 0: Player.Wait(n[0]); break;
        case "screen":
            Player.Frame();
            Console.WriteLine($"-- screen {Screen.width}x{Screen.height} at {Time.time:0.00}s, front first:");
            // Reverse comes before the stable OrderBy, so among controls of equal depth the one
            // drawn later (on top) is listed first. Lower depth sorts first, as in the GUI stub's
            // hit test.
            foreach (var c in Player.screen.Where(c => c.Visible).Reverse().OrderBy(c => c.depth)) Console.WriteLine(c);
            if (Player.dialog is Dialog d) Console.WriteLine($"-- dialog \"{d.title}\": {d.message} [{d.positive}] [{d.negative}]");
            if (TouchScreenKeyboard.visible is TouchScreenKeyboard k) Console.WriteLine($"-- keyboard: \"{k.text}\"");
            // The renderer's part: the model placed under the ImageTarget, and each part's material.
            if (GameObject.Find("ImageTarget")?.GetComponentsInChildren<VariationHandler>(true).FirstOrDefault() is VariationHandler model)
            {
                Console.WriteLine($"-- model {model.name} at {Xyz(model.transform.position)}, rotation {Xyz(model.transform.rotation.eulerAngles)}");
                foreach (var r in model.GetComponentsInChildren<Renderer>(true))
                    Console.WriteLine($"   {r.name}: {r.material?.name}, {(r.enabled ? "shown" : "hidden")}");
            }
            break;
        case "": break;
        default: Console.WriteLine($"unknown or unfit command, skipped: {line.Trim()}"); break;
    }
}
// Prefs are saved only here, after the loop ends.
PlayerPrefs.Save();

// The invariant culture with "0.##" prints up to two decimals and drops trailing zeros: (1.5, 0,
// -0.33).
static string Xyz(Vector3 v) => FormattableString.Invariant($"({v.x:0.##}, {v.y:0.##}, {v.z:0.##})");
