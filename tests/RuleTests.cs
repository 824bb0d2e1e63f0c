// The rules, branches and error paths the jobs rest on, grouped by the part that holds them.
using UnityEngine;
using Vuforia;
using Xunit;

public class MenuRuleTests : App
{
    [Fact]
    public void Element_ShowsByRankLeavesHiddenAloneOnToTabAndCommitsAfterTheSlide()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        var gui = GameObject.Find("GUI");
        // Row reads the element that an object's IView exposes, so render and rect can be checked
        // directly.
        IGUIElement Row(string name) => Get<IView>(name).view;
        // Broadcasting show with rank 1 to all GUI objects shows the subcategory row and leaves
        // the product row hidden.
        gui.BroadcastMessage("show", 1);
        Player.Wait(1.2f);
        Assert.True(Row("Subcategories").render());
        Assert.False(Row("Products").render());
        // The rect of the hidden search results is recorded so the test can check that toTab
        // leaves it untouched.
        var hidden = Row("SearchResults").rect();
        gui.BroadcastMessage("toTab");
        Player.Wait(0.5f);
        // Categories still render 0.5 s into the slide and stop by 1.2 s. The hide is committed
        // only after the slide, with the row's y at 800.
        Assert.True(Row("Categories").render());
        Player.Wait(0.7f);
        Assert.False(Row("Categories").render());
        Assert.Equal(hidden, Row("SearchResults").rect());
        Assert.Equal(800, Row("Categories").rect().y);
    }

    [Fact]
    public void LabelView_CutsTextLongerThanMaxChars()
    {
        Launch();
        Search("abcdefghijkl");
        Assert.NotNull(Shown("Search results for: ABCDEFGHIJKL"));
        Search("abcdefghijklm");
        // A 12-character text is shown whole. At 13 characters the text is cut to its first 9
        // characters plus three dots, so "ABCDEFGHIJKLM" becomes "ABCDEFGHI...".
        Assert.NotNull(Shown("Search results for: ABCDEFGHI..."));
    }

    [Fact]
    public void Search_IgnoresEmptyAndCancelledText()
    {
        Launch();
        Search("");
        Tap("SEARCH", 0);
        // A null text stands for a cancelled keyboard. Like the empty text before it, it shows no
        // results and leaves the rank at -1.
        Player.Type(null);
        Player.Wait(1.2f);
        Assert.False(Get<IView>("SearchResults").view.render());
        Assert.Equal(-1, Controller.getCurrentRank());
    }

    [Fact]
    public void BackKey_FromSearchResultsGoesStraightToTheCategories()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        Search("lamp");
        // Back from the search results goes straight to rank 0. The categories are shown, with
        // neither the product list nor the variations.
        Player.Back();
        Player.Wait(1.2f);
        Assert.Equal(0, Controller.getCurrentRank());
        Assert.NotNull(Shown("preview:Lamps"));
        Assert.Null(Shown("low:Desk lamp"));
        Assert.Null(Shown("render:Desk lamp red"));
    }

    [Fact]
    public void SearchResultsTab_BringsTheResultsBackOnlyWhileCollapsed()
    {
        Launch();
        Search("chair");
        // Collapsing the results and then tapping their header opens them again at rank 3.
        Player.Tap(640, 150);
        Player.Wait(1.2f);
        Assert.Null(Shown("low:Armchair"));
        Tap("Search results for: CHAIR");
        Assert.NotNull(Shown("low:Armchair"));
        Assert.Equal(3, Controller.getCurrentRank());
    }
}

public class CatalogueRuleTests : App
{
    /// <summary>
    /// Entry builds an object that carries only an Info, with a one-pixel low render named after
    /// the entry. This makes it easy to see which entry a preview came from.
    /// </summary>
    static GameObject Entry(string name, string category, string subcategory, string shownName)
    {
        var go = new GameObject(name);
        var info = go.AddComponent<Info>();
        (info.name, info.category, info.subcategory, info.shownName, info.lowRender) = (name, category, subcategory, shownName, new Texture2D(1, 1) { name = "low:" + name });
        return go;
    }

    /// <summary>
    /// Catalogue builds a controller outside the scenes. Its entries are added before any frame
    /// runs, and each test that queries it advances one frame first.
    /// </summary>
    static ObjectController Catalogue(params GameObject[] entries)
    {
        var c = new GameObject("Catalogue").AddComponent<ObjectController>();
        c.rawPrefabs.AddRange(entries);
        return c;
    }

    [Fact]
    public void Info_MatchesCategorySubcategoryAndShownNameInAnyCase()
    {
        var info = Entry("zeta", "Lamps", "Desk", "Reading light").GetComponent<Info>();
        Assert.True(info.match("LAMP"));
        Assert.True(info.match("desk"));
        Assert.True(info.match("ReAd"));
        Assert.True(info.match(""));
        // Matching is case-insensitive and looks for the text inside the category, the subcategory
        // or the shown name. An empty string matches, and the internal name is not searched.
        Assert.False(info.match("zeta"));
    }

    [Fact]
    public void Tables_ShareSubcategoriesByNameAndAnswerNullForUnknownKeys()
    {
        var a = Entry("a", "Office", "Chairs", "A");
        var c = Catalogue(a, Entry("b", "Home", "Chairs", "B"), Entry("c", "Home", "Sofas", "C"));
        Player.Frame();
        // A subcategory name shared by two categories gives one list, in the order the entries
        // were added.
        Assert.Equal(new[] { "a", "b" }, c.getObjects("Chairs").Select(o => o.name));
        Assert.Equal(new[] { "Chairs", "Sofas" }, c.getSubCategories("Home"));
        // A category's default preview is the low render of its first entry.
        Assert.Same(a.GetComponent<Info>().lowRender, c.getPreview("Office"));
        Assert.Null(c.getObjects("Lamps"));
        Assert.Null(c.getSubCategories("Garden"));
        Assert.Null(c.getPreview("Garden"));
        // Unknown keys give null from the table queries, but getByName throws.
        Assert.Throws<KeyNotFoundException>(() => c.getByName("z"));
    }

    [Fact]
    public void CustomPreviews_ReplaceTheDefaultsAndLeaveOthersWithout()
    {
        var c = Catalogue(Entry("a", "Office", "Chairs", "A"), Entry("b", "Home", "Sofas", "B"));
        var custom = new Texture2D(1, 1);
        c.customizedCategoryPreviews.Add(new ObjectController.CategoryPreview { category = "Home", preview = custom });
        Player.Frame();
        Assert.Same(custom, c.getPreview("Home"));
        // Once any custom preview is set, a category the list does not name gets null instead of
        // its first product's render.
        Assert.Null(c.getPreview("Office"));
    }

    [Fact]
    public void Variations_WrapBackwardsFromTheFirstToTheLast()
    {
        Launch();
        Place("Chairs", "Armchair");
        Tap("arrow:left");
        // Going left from the first variation wraps to the last one, and going right from there
        // returns to the first.
        Assert.Equal("Armchair-black", Controller.getCurrentHandler().getCurrent().code);
        Tap("arrow:right");
        Assert.Equal("Armchair-green", Controller.getCurrentHandler().getCurrent().code);
    }

    [Fact]
    public void Refresh_ShowsAModelPlacedUnderExtendedTracking()
    {
        Launch();
        Marker(TrackableBehaviour.Status.TRACKED);
        Place("Lamps", "Desk lamp");
        Assert.All(Placed.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.enabled));
        // A model placed while the marker is only extended-tracked is still shown.
        Marker(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Tap("LAMPS");
        Tap("low:Floor lamp");
        Assert.All(Placed.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.enabled));
    }
}

public class PrefsRuleTests : App
{
    PrefsController Prefs => Get<PrefsController>("Bookmarks");

    [Fact]
    public void Delete_MovesTheLaterKeysDownAndATwiceStoredNameIsRefused()
    {
        Launch();
        foreach (var name in new[] { "armchair", "desk-lamp", "floor-lamp" }) Assert.True(Prefs.addBookmark(Controller.getByName(name)));
        // Adding a name that is already stored is refused. Deleting a name that is not stored also
        // returns false.
        Assert.False(Prefs.addBookmark(Controller.getByName("armchair")));
        Assert.True(Prefs.deleteBookmark(Controller.getByName("desk-lamp")));
        Assert.False(Prefs.deleteBookmark(Controller.getByName("desk-lamp")));
        // After the middle bookmark is deleted, the later key moves down to 2 and key 3 is
        // removed.
        Assert.Equal(new[] { "armchair", "floor-lamp" }, new[] { 1, 2 }.Select(i => PlayerPrefs.GetString("Bookmark#" + i)));
        Assert.False(PlayerPrefs.HasKey("Bookmark#3"));
    }

    [Fact]
    public void Load_StopsAtTheFirstGapInTheKeys()
    {
        Launch();
        PlayerPrefs.SetString("HasBookmarks", "true");
        PlayerPrefs.SetString("Bookmark#1", "armchair");
        // Key 2 is left out, so loading stops after key 1 and desk-lamp is never read.
        PlayerPrefs.SetString("Bookmark#3", "desk-lamp");
        PlayerPrefs.Save();
        Restart();
        Assert.Equal(new[] { "armchair" }, Prefs.getBookmarks().Select(b => b.GetComponent<Info>().name));
    }
}

public class TutorialRuleTests : App
{
    [Fact]
    public void Skip_AtTheCriticalStepWithoutAProductEndsTheTutorial()
    {
        Launch();
        Tap("Skip", 0.1f);
        Tap("Skip", 0.1f);
        Assert.Equal(3, Tutorial.activeStep());
        // The tap at y 150 moves the tutorial from step 3 to step 4.
        Player.Tap(640, 150);
        Assert.Equal(4, Tutorial.activeStep());
        // Skipping at step 4 with no product placed ends the tutorial and records it as done.
        Tap("Skip", 0.1f);
        Assert.False(Tutorial.tutorialMode());
        Assert.Equal("done", PlayerPrefs.GetString("FirstTime"));
    }

    [Fact]
    public void EnableStep_NeverGoesBackAndSkipPastTheLastStepEnds()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        // Asking for an earlier step changes nothing, and that step's object is not shown.
        Tutorial.enableStep(2, true);
        Assert.Equal(3, Tutorial.activeStep());
        Assert.False(GameObject.Find("Step2"));
        Tutorial.enableStep(6, true);
        Player.Wait(1.2f);
        // Tapping END at the last step ends tutorial mode and removes that step's object.
        Tap("END", 0.1f);
        Assert.False(Tutorial.tutorialMode());
        Assert.False(GameObject.Find("Step6"));
    }

    [Fact]
    public void Restart_WhileTheTutorialRunsBeginsItAgain()
    {
        Launch();
        Tap("Skip", 0.1f);
        Restart();
        // A restart before the tutorial is finished begins it again at step 1.
        Assert.Equal(1, Tutorial.activeStep());
        Assert.True(GameObject.Find("Step1"));
    }
}

public class PanelRuleTests : App
{
    [Fact]
    public void InfoPanelBack_CollapsesFromShownAndAsksToCloseFromTheTab()
    {
        Launch();
        Place("Lamps", "Desk lamp");
        Tap("info tab");
        // Back from the open panel collapses it without any dialog. Back from the collapsed tab
        // asks to leave, and answering no keeps the app running.
        Player.Back();
        Assert.Null(Player.dialog);
        Player.Wait(1.2f);
        Assert.Null(Shown("400 lm\n"));
        Player.Back();
        Assert.Equal("Leave", Player.dialog.title);
        Player.Answer(false);
        Assert.False(Player.quit);
    }

    [Fact]
    public void Credits_ATapOnResetKeepsThemOpenAndANegativeAnswerKeepsTheSettings()
    {
        Launch();
        Tap("logo");
        Tap("button:reset tutorial");
        // Declining the reset keeps the credits open at the logo's rank and keeps the stored
        // settings and the main scene.
        Assert.Equal("Tutorial", Player.dialog.title);
        Player.Answer(false);
        Assert.NotNull(Shown("credits"));
        Assert.Equal(Get<LogoHandler>("Logo").rank, Controller.getCurrentRank());
        Assert.True(PlayerPrefs.HasKey("SysaZaTagAlert"));
        Assert.NotNull(GameObject.Find("ImageTarget"));
    }

    [Fact]
    public void Loading_ReportsMinusOneAndWaitsWhileTheFirstDialogIsOpen()
    {
        // With the first dialog left unanswered, loading reports -1 after 3 s, its energy bar
        // stays at 0 and no progress is logged.
        Player.Wait(3);
        var loading = Get<LoadingScene>("Loading");
        Assert.Equal(-1, loading.getProgress());
        Assert.Equal(0, loading.GetComponent<EnergyBar>().valueF);
        Assert.DoesNotContain("Loading progress", Log.ToString());
    }
}
