// One short test a job of shared/jobs.md, run from the example's scenes as the device user runs it.
using UnityEngine;
using UnityEngine.EventSystems;
using Vuforia;
using Xunit;

/// <summary>
/// Each fact gets a fresh App, so the scenes boot on a new temporary data folder with standard
/// output and the error stream captured. Parallel runs are disabled because the console writers,
/// the environment variable and statics such as CameraDevice.Instance are shared by the whole
/// process.
/// </summary>
public class JobTests : App
{
    [Fact]
    public void Launch_FirstShowsTheDialogCopiesTheDatasetAndOpensTheMainScene()
    {
        // Launch is not called, so the first-launch dialog is still open. Answering yes must write
        // the open-URL line to standard output, which Out holds.
        Assert.Equal("Welcome", Player.dialog.title);
        Player.Answer(true);
        Assert.Contains("[device] open URL https://example.com/tag", Out.ToString());
        Player.Wait(0.2f);
        // Both dataset files must be copied byte for byte from streaming assets into the data
        // folder's Vuforia subfolder within 0.2 seconds of the answer.
        foreach (var file in new[] { "Galnevex.dat", "Galnevex.xml" })
            Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Vuforia", file)), File.ReadAllBytes(Path.Combine(Data, "Vuforia", file)));
        Assert.Contains(Player.screen, c => c.content.EndsWith("] 90%"));
        // This pins a timing window. At about 1.0 s after the answer the main scene's ImageTarget
        // does not exist yet, and by about 1.5 s it does.
        Player.Wait(0.8f);
        Assert.Null(GameObject.Find("ImageTarget"));
        Player.Wait(0.5f);
        Assert.NotNull(GameObject.Find("ImageTarget"));
        // Log receives Console.Error, so any exception text written there fails the test.
        Assert.DoesNotContain("Exception", Log.ToString());

        // Restart boots again on the same data folder, so the dialog must stay away and the main
        // scene must load without it.
        Restart();
        Assert.Null(Player.dialog);
        Assert.NotNull(GameObject.Find("ImageTarget"));
    }

    [Fact]
    public void Browse_PlacesTheTappedProductOnTheMarker()
    {
        Launch();
        Tap("CATEGORIES");
        // Category previews are laid out left to right, with Chairs before Lamps.
        Assert.True(Shown("preview:Chairs").rect.x < Shown("preview:Lamps").rect.x);
        Tap("preview:Lamps");
        Assert.NotNull(Shown("LAMPS"));
        Tap("low:Floor lamp");
        var first = Placed;
        Tap("LAMPS");
        Tap("low:Desk lamp");
        // This relies on UnityEngine.Object's bool conversion, which turns false once the object
        // is destroyed. Placing a second product must destroy the first model.
        Assert.False(first);
        var info = Controller.getCurrentInfo();
        Assert.Equal("ImageTarget", Placed.transform.parent.name);
        // The placed model is parented to the marker and takes the world position and Euler
        // rotation stored in the product's Info.
        Assert.Equal(info.position, Placed.transform.position);
        Assert.Equal(info.orientation, Placed.transform.rotation.eulerAngles);
        // Materials lists material names from every renderer, including inactive children, so the
        // default variation here is red.
        Assert.Equal(new[] { "Desk lamp red base", "Desk lamp red top" }, Materials);
        Assert.NotNull(Shown("DESK LAMP"));
        Assert.NotNull(Shown("arrow:right"));
        Assert.NotNull(Shown("info tab"));
        Assert.NotNull(Shown("Point the camera\nat the tag"));
    }

    [Fact]
    public void Variation_PutsTheTappedVariationsMaterialsOnThePlacedModel()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        Tap("render:Desk lamp blue");
        Assert.Equal(new[] { "Desk lamp blue base", "Desk lamp blue top" }, Materials);
        Tap("arrow:right");
        // Stepping right from the blue variation lands on the red one again.
        Assert.Equal(new[] { "Desk lamp red base", "Desk lamp red top" }, Materials);
    }

    [Fact]
    public void Search_ListsMatchingProductsAndPlacesTheTappedOne()
    {
        Launch();
        // Mixed case is typed on purpose. The header shows the text in upper case, and matching
        // ignores case.
        Search("lAmP");
        Assert.NotNull(Shown("Search results for: LAMP"));
        Assert.NotNull(Shown("low:Desk lamp"));
        Assert.Null(Shown("low:Armchair"));
        Tap("low:Floor lamp");
        // The tapped search result is placed, identified by its Info name rather than its shown
        // name.
        Assert.Equal("floor-lamp", Controller.getCurrentInfo().name);
        Tap("SEARCH", 0);
        // Reopening search gives the keyboard the previous text.
        Assert.Equal("lAmP", TouchScreenKeyboard.visible.text);
        Player.Type("sofa");
        Player.Wait(1.2f);
        // A query with no match still shows the header, together with a no-results line.
        Assert.NotNull(Shown("No results."));
        Assert.NotNull(Shown("Search results for: SOFA"));
    }

    [Fact]
    public void Menu_CollapsesOnATapOutsideAndFiveSecondsAfterOneInside()
    {
        Launch();
        Tap("CATEGORIES");
        // The tap at y 700 falls inside the open menu. The menu is still shown 4.5 s later and
        // gone by 6.5 s, which brackets the five-second close.
        Player.Tap(640, 700);
        Player.Wait(4.5f);
        Assert.NotNull(Shown("preview:Lamps"));
        Player.Wait(2);
        Assert.Null(Shown("preview:Lamps"));
        Tap("CATEGORIES");
        // The tap at y 150 falls outside the menu and collapses it within 1.2 s. The CATEGORIES
        // button then rests at y 760.
        Player.Tap(640, 150);
        Player.Wait(1.2f);
        Assert.Null(Shown("preview:Lamps"));
        Assert.Equal(760, Shown("CATEGORIES").rect.y);
    }

    [Fact]
    public void BackKey_WalksTheMenuDownThenAsksToCloseTheApp()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        // The first back closes the variations and shows the product list again. The next two
        // close the menu. The fourth, with nothing left to close, opens the leave dialog.
        Player.Back();
        Player.Wait(1.2f);
        Assert.Null(Shown("render:Desk lamp red"));
        Assert.NotNull(Shown("low:Desk lamp"));
        Player.Back();
        Player.Back();
        Player.Wait(1.2f);
        Assert.Null(Shown("preview:Lamps"));
        Assert.NotNull(Shown("CATEGORIES"));
        Player.Back();
        Assert.Equal("Leave", Player.dialog.title);
        Player.Answer(true);
        Assert.True(Player.quit);
    }

    [Fact]
    public void Marker_ShowsThePlacedModelOnlyWhileSeen()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        // Until the marker is seen, every renderer of the placed model is off and the viewfinder
        // is shown.
        Assert.All(Placed.GetComponentsInChildren<Renderer>(true), r => Assert.False(r.enabled));
        Assert.NotNull(Shown("viewfinder"));
        // Marker sets the trackable's status and runs one frame, so the handlers react before the
        // asserts.
        Marker(TrackableBehaviour.Status.TRACKED);
        Assert.All(Placed.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.enabled));
        Assert.All(Placed.GetComponentsInChildren<Collider>(true), c => Assert.True(c.enabled));
        Assert.True(Placed.GetComponent<AudioSource>().isPlaying);
        Assert.Null(Shown("viewfinder"));
        // Losing the marker hides the model again and stops its sound.
        Marker(TrackableBehaviour.Status.NOT_FOUND);
        Assert.All(Placed.GetComponentsInChildren<Renderer>(true), r => Assert.False(r.enabled));
        Assert.False(Placed.GetComponent<AudioSource>().isPlaying);
        Tap("button:tag");
        Player.Answer(true);
        Assert.Contains("[device] open URL https://example.com/tag", Out.ToString());
    }

    [Fact]
    public void InfoPanel_ShowsTheProductAndBuysOrPhotographsIt()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        Tap("info tab");
        // The info panel opens with the variation's render at x 960.
        Assert.Equal(960, Shown("render:Desk lamp red").rect.x);
        Assert.NotNull(Shown("DESK LAMP"));
        Assert.NotNull(Shown("400 lm\n"));
        var y = Shown("MATERIAL:").rect.y;
        Player.Drag(1100, 400, 0, 20);
        // The drag must move the label 60 along y. The last argument makes xUnit compare the
        // values rounded to one decimal place.
        Assert.Equal(y + 60, Shown("MATERIAL:").rect.y, 1);
        // This button is shown while the marker is not tracked, and tapping it takes no photo.
        Tap("button:no photos");
        Assert.DoesNotContain("shutter", Out.ToString());
        Marker(TrackableBehaviour.Status.TRACKED);
        Tap("button:photo");
        Assert.Contains("[device] plays sound:shutter", Out.ToString());
        // One tracked photo plays the shutter sound and writes exactly one PNG into the data
        // folder's Galnevex subfolder.
        Assert.Single(Directory.GetFiles(Path.Combine(Data, "Galnevex"), "Galnevex_*.png"));
        Tap("button:buy");
        Player.Answer(true);
        // After confirmation, buying opens a shop address built from the current variation's code.
        Assert.Contains("[device] open URL https://example.com/shop/DeskLamp-red", Out.ToString());
        // A tap away from the panel collapses it.
        Player.Tap(300, 300);
        Player.Wait(1.2f);
        Assert.Null(Shown("400 lm\n"));
    }

    [Fact]
    public void Tutorial_FollowsTheUserToTheInfoPanelAndEnds()
    {
        Launch();
        // The tutorial step follows the user's actions. Placing a product moves it from step 1 to
        // 3, choosing a variation to 4, tracking the marker to 5 and opening the info tab to 6.
        Assert.Equal(1, Tutorial.activeStep());
        Place("Lamps", "Desk lamp");
        Assert.Equal(3, Tutorial.activeStep());
        Tap("render:Desk lamp blue");
        Assert.Equal(4, Tutorial.activeStep());
        Marker(TrackableBehaviour.Status.TRACKED);
        Assert.Equal(5, Tutorial.activeStep());
        Tap("info tab");
        Assert.Equal(6, Tutorial.activeStep());
        Assert.NotNull(Shown("END"));
        Player.Tap(300, 300);
        // A tap at the END step leaves tutorial mode at once, while the END overlay disappears
        // only after a short delay.
        Assert.False(Tutorial.tutorialMode());
        Player.Wait(0.2f);
        Assert.Null(Shown("END"));
        Restart();
        // After a restart no step object exists, so the finished tutorial is not shown again.
        Assert.False(GameObject.Find("Step0"));
    }

    [Fact]
    public void Credits_OpenOverTheScreenAndCloseOrResetTheTutorial()
    {
        Launch();
        Tap("logo");
        Assert.NotNull(Shown("credits"));
        // Opening the credits sets the menu rank to 5, and the back key drops it to 0.
        Assert.Equal(5, Controller.getCurrentRank());
        Player.Back();
        Player.Wait(1);
        Assert.Null(Shown("credits"));
        Assert.Equal(0, Controller.getCurrentRank());
        Tap("logo");
        Tap("button:contact");
        Tap("button:mail");
        Assert.Contains("[device] open URL https://example.com/contact", Out.ToString());
        Assert.Contains("[device] open URL mailto:info@example.com", Out.ToString());
        // The tutorial is ended before the reset so that it can be started over from the credits.
        Tutorial.endTutorial();
        Tap("button:reset tutorial");
        Player.Answer(true);
        // After confirmation, the reset deletes the FirstTime key and brings back the welcome
        // dialog as on a first launch.
        Assert.False(PlayerPrefs.HasKey("FirstTime"));
        Assert.Equal("Welcome", Player.dialog.title);
        Player.Answer(false);
        while (!GameObject.Find("Credits")) Player.Frame();
        Get<CreditsHandler>("Credits").paddingButtonScale = 0;
        Player.Wait(2);
        Tap("logo");
        var contact = Shown("button:contact").rect;
        // With no padding scale, the mail button sits exactly one contact-button width to the left
        // of the contact button.
        Assert.Equal(contact.x - contact.width, Shown("button:mail").rect.x);
    }

    [Fact]
    public void Bookmarks_AreKeptInPlayerPrefsAndReadBackAtStart()
    {
        Launch();
        var prefs = Get<PrefsController>("Bookmarks");
        var armchair = Controller.getByName("armchair");
        Assert.True(prefs.addBookmark(armchair));
        Assert.True(prefs.addBookmark(Controller.getByName("desk-lamp")));
        Assert.True(prefs.isStoredInBookmarks(armchair));
        Assert.True(prefs.deleteBookmark(armchair));
        // Bookmarks are stored under keys numbered from 1. Deleting the first one moves desk-lamp
        // from key 2 to key 1 and removes key 2.
        Assert.Equal("desk-lamp", PlayerPrefs.GetString("Bookmark#1"));
        Assert.False(PlayerPrefs.HasKey("Bookmark#2"));
        Restart();
        prefs = Get<PrefsController>("Bookmarks");
        Assert.True(prefs.hasBookmarks());
        Assert.Equal(new[] { "desk-lamp" }, prefs.getBookmarks().Select(b => b.GetComponent<Info>().name));
        // A name with no matching product is placed first. On the next start it is dropped,
        // desk-lamp is read and the keys are written back compacted.
        PlayerPrefs.SetString("Bookmark#1", "gone");
        PlayerPrefs.SetString("Bookmark#2", "desk-lamp");
        Restart();
        Assert.Equal(new[] { "desk-lamp" }, Get<PrefsController>("Bookmarks").getBookmarks().Select(b => b.GetComponent<Info>().name));
        Assert.Equal("desk-lamp", PlayerPrefs.GetString("Bookmark#1"));
        Assert.False(PlayerPrefs.HasKey("Bookmark#2"));
    }

    [Fact]
    public void Focus_ATapNoControlTookAsksForAFocusPass()
    {
        Launch();
        // The stub supports only normal focus by default, so the continuous autofocus request at
        // launch is refused.
        Assert.Contains("Focus mode FOCUS_MODE_CONTINUOUSAUTO not supported", Log.ToString());
        Tap("CATEGORIES");
        // A tap taken by a control asks for no focus pass. A tap on empty screen does.
        Assert.DoesNotContain("FOCUS_MODE_NORMAL", Log.ToString());
        Player.Tap(300, 300);
        Assert.Contains("Focus mode FOCUS_MODE_NORMAL set", Log.ToString());
        CameraDevice.Instance.supportedModes.Add(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        try
        {
            // Pausing and resuming asks for continuous autofocus again, and now it is accepted.
            Player.Pause(true);
            Player.Pause(false);
            Assert.Contains("Focus mode FOCUS_MODE_CONTINUOUSAUTO set", Log.ToString());
            Player.Tap(300, 300);
            // The normal-focus text appears exactly once in the log, so once continuous autofocus
            // is on, a tap asks for no further focus pass.
            Assert.Single(Log.ToString().Split("FOCUS_MODE_NORMAL").Skip(1));
        }
        finally
        {
            // CameraDevice.Instance is static and outlives the test, so the added mode is removed
            // even if an assert fails.
            CameraDevice.Instance.supportedModes.Remove(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }

    [Fact]
    public void DragThreshold_IsScaledByScreenDensity()
    {
        Launch();
        // The expected value of 20 is the drag threshold after scaling by the screen density.
        Assert.Equal(20, EventSystem.current.pixelDragThreshold);
    }

    [Fact]
    public void VuforiaBehaviours_TheFactoryAddsConcreteBehavioursAndMaskOutFillsEverySlot()
    {
        Launch();
        // The factory instance is set during launch. Each Add method puts a concrete behaviour on
        // the object and returns it.
        var factory = BehaviourComponentFactory.Instance;
        var go = new GameObject("Target");
        var vuMark = factory.AddVuMarkBehaviour(go);
        Assert.Same(go.GetComponent<VuMarkBehaviour>(), vuMark);
        Assert.IsType<WordBehaviour>(factory.AddWordBehaviour(go));
        Assert.IsType<VuforiaConfiguration>(factory.CreateVuforiaConfiguration());
        var mask = new Material { name = "mask" };
        // The renderer gets three empty material slots. After one frame the mask-out behaviour
        // must have put the mask material in each slot.
        go.AddComponent<Renderer>().materials = new Material[3];
        factory.AddMaskOutBehaviour(go).maskMaterial = mask;
        Player.Frame();
        Assert.All(go.GetComponent<Renderer>().materials, m => Assert.Same(mask, m));
    }
}
