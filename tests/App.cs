// Test helper: each test starts the example's player afresh on its own data folder, with standard
// output (what the device shows) and the player log captured, and drives it as the device user would.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class App
{
    protected readonly StringWriter Out = new(), Log = new();
    protected readonly string Data = Directory.CreateTempSubdirectory("ar-catalogue-test").FullName;

    protected App()
    {
        Environment.SetEnvironmentVariable("AR_CATALOGUE_DATA", Data);
        Console.SetOut(Out);
        Console.SetError(Log);
        Scenes.Boot();
    }

    /// Through the first launch's dialog into the main scene.
    protected void Launch()
    {
        Player.Answer(false);
        Player.Wait(2);
    }

    /// The app quits and starts again on the same data folder.
    protected void Restart(float seconds = 2)
    {
        Scenes.Boot();
        Player.Wait(seconds);
    }

    protected static Control Shown(string content) =>
        Player.screen.Where(c => c.content == content && c.Visible).OrderBy(c => c.depth).ThenByDescending(Player.screen.IndexOf).FirstOrDefault();

    protected static void Tap(string content, float wait = 1.2f)
    {
        var r = (Shown(content) ?? throw new Xunit.Sdk.XunitException("not on screen: " + content)).rect;
        Player.Tap(r.x + r.width / 2, r.y + r.height / 2);
        Player.Wait(wait);
    }

    protected static T Get<T>(string objectName) => GameObject.Find(objectName).GetComponent<T>();
    protected static ObjectController Controller => Get<ObjectController>("ImageTarget");
    protected static TutorialController Tutorial => Get<TutorialController>("Tutorial");

    protected static void Marker(Vuforia.TrackableBehaviour.Status status)
    {
        Get<Vuforia.TrackableBehaviour>("ImageTarget").OnTrackerUpdate(status);
        Player.Frame();
    }

    protected static void Search(string text)
    {
        Tap("SEARCH", 0);
        Player.Type(text);
        Player.Wait(1.2f);
    }

    /// Opens the categories, then the category, then the product.
    protected static void Place(string category, string product)
    {
        Tap("CATEGORIES");
        Tap("preview:" + category);
        Tap("low:" + product);
    }

    protected static GameObject Placed => Controller.getCurrentHandler().gameObject;
    protected static string[] Materials => Placed.GetComponentsInChildren<Renderer>(true).Select(r => r.material.name).ToArray();
}
