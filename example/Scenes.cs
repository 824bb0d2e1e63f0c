// The two scenes the Unity editor would hold, built in code with the scripts' own components and the
// inspector values of shared/scenes.md, and the sample catalogue. Textures, clips and materials are
// blank placeholders with telling names.
using System.Xml.Linq;
using UnityEngine;
using Vuforia;

/// <summary>
/// The two scene builders are handed to Player as delegates. Each one wires components by direct
/// field assignment, the way the inspector would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same name registers the main scene and is the loading scene's sceneToLoadName, so the
    /// two must stay equal.
    /// </summary>
    public const string Main = "Main";

    /// Starts the player afresh on the loading scene, on a 1280x800 tablet screen.
    public static void Boot()
    {
        // The screen size is set before the player resets and loads, so anything that reads Screen
        // while the scene is built sees 1280x800.
        Screen.width = 1280;
        Screen.height = 800;
        Screen.dpi = 320;
        Player.Reset();
        Player.AddScene("Loading", Loading);
        Player.AddScene(Main, MainScene);
        Player.Load(0);
        Player.Frame();
    }

    /// <summary>
    /// The texture's name matters: the GUI stub shows an image control's content as its texture's
    /// name.
    /// </summary>
    static Texture2D Tex(string name, int w = 128, int h = 128) => new Texture2D(w, h) { name = name };

    static GameObject Obj(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    static AlertText Alert(string title, string message, string positive, string negative) =>
        new AlertText { title = title, message = message, positiveButton = positive, negativeButton = negative };

    static void Loading()
    {
        var go = Obj("Loading");
        var scene = go.AddComponent<LoadingScene>();
        scene.sceneToLoadName = Main;
        // The splash texture matches the 1280x800 screen set in Boot.
        scene.splashScreenAndroid = Tex("splash", 1280, 800);
        scene.unityPro = true;
        var alert = go.AddComponent<TutorialAlert>();
        alert.alertTitle = "Welcome";
        alert.alertMessage = "Print the tag from our site, then point the camera at it.";
        alert.openURLButton = "Get the tag";
        alert.continueToAppButton = "Continue";
        alert.URL = "https://example.com/tag";
        // The loading scene and its bars refer to each other. The progress bar is given the scene,
        // and the scene gets the EnergyBar that lives on the same object.
        go.AddComponent<ProgressBarLoadingScene>().scene = scene;
        scene.bar = go.AddComponent<EnergyBar>();
    }

    /// Sets a view's element: rank, depth, place as screen divisors, start position and text.
    static T View<T>(GameObject go, ObjectController controller, int rank, int depth, float x, float y, float heightDivisor,
        float widthDivisor, float flagOffset, IGUIElement.Position position, string text = "") where T : IView, new()
    {
        // Each view gets the shared ObjectController. The element e belongs to the view, and the
        // tuple below also points e.view back at it.
        var v = go.AddComponent<T>();
        v.controller = controller;
        var e = v.view;
        (e.view, e.rank, e.depth, e.x, e.y, e.heightDivisor, e.widthDivisor, e.flagOffset, e.position, e.text) =
            (v, rank, depth, x, y, heightDivisor, widthDivisor, flagOffset, position, text);
        return v;
    }

    /// <summary>
    /// Steps are created in order as children of the tutorial object, so a step's place in the list
    /// matches the number in its name.
    /// </summary>
    static T Step<T>(List<GameObject> steps, GameObject tutorial, string text, float widthDivisor, float heightDivisor, float width = 600, float height = 200) where T : TutorialView, new()
    {
        // steps.Count is read before Add, so the first step is Step0 and its texture is
        // "tutorial:Step0".
        var go = Obj("Step" + steps.Count, tutorial);
        // Every step starts inactive.
        go.SetActive(false);
        steps.Add(go);
        var s = go.AddComponent<T>();
        (s.text, s.widthDivisor, s.heightDivisor, s.width, s.height, s.texture) = (text, widthDivisor, heightDivisor, width, height, Tex("tutorial:" + go.name));
        return s;
    }

    static void MainScene()
    {
        var camera = Obj("ARCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<ComponentFactoryStarterBehaviour>();
        camera.AddComponent<FocusOnTapCamera>();
        camera.AddComponent<Screenshot>().photoShutterAudio = new AudioClip { name = "sound:shutter" };

        var events = Obj("EventSystem");
        events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        events.AddComponent<Dranebex.DragThresholdBehaviour>();

        var target = Obj("ImageTarget");
        // The factory's result is cast to TrackableBehaviour. Program.cs later calls
        // OnTrackerUpdate on that same component to simulate marker events.
        var trackable = (TrackableBehaviour)BehaviourComponentFactory.Instance.AddImageTargetBehaviour(target);
        // The trackable name comes from the name attribute of the first ImageTarget element in
        // Galnevex.xml. A missing file or a file with no such element throws here, and the main
        // scene is not built.
        trackable.TrackableName = XDocument.Load(Application.persistentDataPath + "/Vuforia/Galnevex.xml")
            .Descendants("ImageTarget").First().Attribute("name").Value;
        target.AddComponent<TrackableEventHandler>();
        var controller = target.AddComponent<ObjectController>();
        controller.rawPrefabs = Catalogue();
        // One preview is added per category, and the names match the categories the catalogue's
        // products use.
        foreach (var category in new[] { "Chairs", "Lamps" })
            controller.customizedCategoryPreviews.Add(new ObjectController.CategoryPreview { category = category, preview = Tex("preview:" + category) });
        controller.alerts = Alert("Leave", "Close the catalogue?", "Close", "Stay");

        // Rows stack up from the bottom, each 160 high with its 40-high tab above it; collapsed, every
        // row slides off the bottom and its tab comes to rest on the bottom line.
        const float row = 5, tab = 20, left = 128;
        // Places are screen divisors, so on this 1280x800 screen left = 128 gives x = 10. The
        // background's y of 4 gives a top of 200, and its height divisor 800f/600 gives 600, so it
        // covers 200 to 800 behind the depth-5 rows.
        var gui = Obj("GUI");
        var background = View<Background>(Obj("Background", gui), controller, 0, 6, left, 4, 800f / 600, 1, 800f / 560, IGUIElement.Position.FLAG_ONLY);
        var categoriesGo = Obj("Categories", gui);
        // A y of 800f/640 puts the Categories row at 640, and a height divisor of 5 makes it 160
        // high, reaching the screen's bottom.
        var categories = View<Categories>(categoriesGo, controller, 0, 5, left, 800f / 640, row, 1, 5, IGUIElement.Position.FLAG_ONLY);
        // The label shares the Categories object, so one GameObject carries two views. Its y of
        // 800f/600 gives 600, so the 40-high tab sits directly above the row.
        View<LabelView>(categoriesGo, controller, 0, 5, left, 800f / 600, tab, 4, 5, IGUIElement.Position.FLAG_ONLY, "Categories");
        var subcategoriesGo = Obj("Subcategories", gui);
        // This ViewsController is handed to Categories as subcatview, the products one to
        // Subcategories, and the results one to Research, which links each level to the next.
        var subcatview = subcategoriesGo.AddComponent<ViewsController>();
        var subcategories = View<Subcategories>(subcategoriesGo, controller, 1, 5, left, 800f / 440, row, 1, 800f / 360, IGUIElement.Position.HIDDEN);
        // The tab's x divisor of 4 puts it at 320, to the right of the Categories tab. Its y of 2
        // gives 400, just above the subcategory row at 440.
        View<LabelView>(subcategoriesGo, controller, 1, 5, 4, 2, tab, 4, 800f / 360, IGUIElement.Position.HIDDEN);
        var productsGo = Obj("Products", gui);
        var productsview = productsGo.AddComponent<ViewsController>();
        // Products sits at rank 2 with its row at y = 240. Its tab, with y divisor 4, lands at
        // 200.
        var products = View<Products>(productsGo, controller, 2, 5, left, 800f / 240, row, 1, 800f / 560, IGUIElement.Position.HIDDEN);
        View<LabelView>(productsGo, controller, 2, 5, 2, 4, tab, 4, 800f / 560, IGUIElement.Position.HIDDEN);
        // Research's x of 1280f/1120 gives 1120, and its width divisor of 8 gives 160, so the
        // search tab ends at the right edge. It shares the Categories tab's y of 600.
        var research = View<Research>(Obj("Research", gui), controller, 0, 5, 1280f / 1120, 800f / 600, tab, 8, 5, IGUIElement.Position.FLAG_ONLY, "Search");
        var resultsGo = Obj("SearchResults", gui);
        research.resview = resultsGo.AddComponent<ViewsController>();
        var results = View<SearchResults>(resultsGo, controller, 3, 5, left, 800f / 240, row, 1, 800f / 560, IGUIElement.Position.HIDDEN);
        // The search results reuse the products' layout, and their LowerLevel tab is told which
        // body it heads.
        View<LowerLevel>(resultsGo, controller, 3, 5, 2, 4, tab, 4, 800f / 560, IGUIElement.Position.HIDDEN).body = results;
        (research.bg, research.categories, categories.subcatview, subcategories.productsview) = (background, categories, subcatview, productsview);

        var viewfinder = Obj("Viewfinder").AddComponent<Viewfinder>();
        (viewfinder.viewfinder, viewfinder.tagButton, viewfinder.viewfinderScale) = (Tex("viewfinder"), Tex("button:tag"), 3);
        // In a regular C# string, "\\n" holds a backslash followed by n, not a line break.
        viewfinder.objectHelpText = "Choose a product\\nfrom the menu";
        viewfinder.tagHelpText = "Point the camera\\nat the tag";
        viewfinder.tagURL = "https://example.com/tag";
        viewfinder.alerts = Alert("The tag", "Download and print the tag?", "Open", "Cancel");
        products.target = viewfinder;

        // Rank 4 follows the ranks 0 to 3 used by the catalogue views.
        var info = Obj("InfoPanel").AddComponent<InfoPanelView>();
        (info.controller, info.rank, info.infoStatus) = (controller, 4, InfoPanelView.InfoStatus.HIDDEN);
        (info.buyButton, info.photoButton, info.noPhotosButton) = (Tex("button:buy"), Tex("button:photo"), Tex("button:no photos"));
        // With no text or image, the GUI stub shows a control drawn in this style by its style
        // name, so the name is what appears on screen.
        info.infoTabSkin.name = "info tab";
        // The info panel shares the controller's AlertText object rather than getting a copy, so
        // both show the same leave dialog.
        info.alerts = controller.alerts;
        info.resellersAlerts = Alert("Resellers", "Find a reseller on our site?", "Open", "Cancel");

        var variations = Obj("Variations").AddComponent<VariationsView>();
        (variations.controller, variations.shiftStatus) = (controller, VariationsView.ShiftStatus.CLOSED);
        (variations.leftShiftSkin.name, variations.rightShiftSkin.name) = ("arrow:left", "arrow:right");
        (controller.varview, controller.infoPanel, controller.viewfinder) = (variations, info, viewfinder);

        var logo = Obj("Logo").AddComponent<LogoHandler>();
        (logo.padding, logo.realWidthLogo, logo.realHeightLogo, logo.logoScale, logo.logoTexture) = (10, 2, 1, 8, Tex("logo", 200, 100));
        logo.logoStyle.name = "logo";
        var credits = Obj("Credits").AddComponent<CreditsHandler>();
        logo.credits = credits;
        (credits.backgroundPaddingScale, credits.realWidthBackground, credits.realHeightBackground, credits.backgroundScale) = (8, 4, 2.5f, 1.6f);
        (credits.verticalTitleWidthScale, credits.paddingTextScale, credits.buttonScale, credits.realWidthButton, credits.realHeightButton, credits.paddingButtonScale) = (8, 40, 10, 2, 1, 64);
        (credits.creditsTitleString, credits.creditsTextString, credits.copyrightTextString, credits.versionTextString) =
            ("Credits", "AR catalogue\\nBrowse, place and photograph our products", "(c) The catalogue team", "Version 1.0");
        (credits.contactUsURL, credits.sendToMail, credits.depth) = ("https://example.com/contact", "info@example.com", -5);
        (credits.creditsBackground, credits.creditsImages) = (Tex("credits"), new[] { Tex("credits:partner") });
        (credits.sendToButton, credits.contactUsButton, credits.resetTutorialButton) = (Tex("button:mail"), Tex("button:contact"), Tex("button:reset tutorial"));
        credits.alerts = Alert("Tutorial", "Show the tutorial again? Every setting is cleared.", "Reset", "Cancel");

        // The bookmarks object needs only the controller.
        Obj("Bookmarks").AddComponent<PrefsController>().controller = controller;

        var tutorialGo = Obj("Tutorial");
        var tutorial = tutorialGo.AddComponent<TutorialController>();
        tutorial.controller = controller;
        var steps = new List<GameObject>();
        // The overlay becomes Step0. It has no text, size or divisors, and its depth of 8 is the
        // highest set in this scene.
        var overlay = Step<TutorialView>(steps, tutorialGo, "", 0, 0, 0, 0);
        overlay.depth = 8;
        // These three steps are tied to the categories, subcategories and products elements, in
        // that order.
        var s1 = Step<TutorialStep>(steps, tutorialGo, "Choose a category", 0, 0);
        var s2 = Step<TutorialStep>(steps, tutorialGo, "Choose a product", 0, 0);
        var s3 = Step<TutorialStep>(steps, tutorialGo, "Choose a variation", 0, 0);
        (s1.guiElement, s2.guiElement, s3.guiElement) = (categories, subcategories, products);
        Step<TutorialView>(steps, tutorialGo, "Point the camera\\nat the tag", 2, 10);
        Step<TutorialView>(steps, tutorialGo, "Open the info panel", 1.1f, 10);
        var last = Step<TutorialLast>(steps, tutorialGo, "", 1.4f, 2);
        (last.info, last.resellersTexture, last.photosTexture, last.resellersText, last.photosText) =
            (info, Tex("icon:resellers"), Tex("icon:photo"), "Find a reseller", "Take a photo\\nof the product");
        (last.resellersWidth, last.resellersHeight, last.photosWidth, last.photosHeight) = (100, 100, 100, 100);
        // The skip button's height divisor of 800f/120 gives 120 on this screen. It is linked to
        // the tutorial controller it skips.
        var skip = Step<TutorialSkipButton>(steps, tutorialGo, "Skip", 5, 800f / 120);
        skip.controller = tutorial;
        // The array keeps creation order: overlay, three catalogue steps, tag, info panel, last
        // step and skip, which are indices 0 to 7.
        tutorial.steps = steps.ToArray();
        (background.tutorial, categories.tutorial, subcategories.tutorial, products.tutorial, viewfinder.tutorial, info.tutorial) =
            (tutorial, tutorial, tutorial, tutorial, tutorial, tutorial);
    }

    /// The catalogue's prefab assets, each with its model under Resources' "3D/".
    static List<GameObject> Catalogue()
    {
        // Every variant shares these features and options except the blue desk lamp, which uses
        // free text.
        Variation.Description Fields(string output, string material) =>
            new() { output = output, material = material, features = new[] { "Dimmable", "Tilting head" }, options = new[] { "Wall mount" } };
        // The controller receives the entry objects, not the models.
        return new List<GameObject>
        {
            Product("desk-lamp", "Lamps", "Desk lamp", "DeskLamp", true,
                ("red", Fields("400 lm", "Steel")),
                ("blue", new() { freeText = true, additionalText = "A blue lamp\\nfor late readers.", features = new[] { "Dimmable" }, options = new string[0] })),
            Product("floor-lamp", "Lamps", "Floor lamp", "FloorLamp", false, ("white", Fields("900 lm", "Aluminium"))),
            Product("armchair", "Chairs", "Armchair", "Armchair", false,
                ("green", Fields("-", "Wool")), ("grey", Fields("-", "Linen")), ("black", Fields("-", "Leather"))),
        };
    }

    /// <summary>
    /// The model is registered under "3D/" plus the prefab name. The entry object carrying Info is
    /// registered without a path and is what the catalogue holds.
    /// </summary>
    static GameObject Product(string name, string category, string shownName, string prefabName, bool sound,
        params (string colour, Variation.Description description)[] variants)
    {
        var model = new GameObject(prefabName);
        // ToList makes one list, and every variation's components field points at that same list,
        // so changing it for one variation changes it for all.
        var parts = new[] { "Base", "Top" }.Select(p => Obj(p, model)).ToList();
        parts.ForEach(p => { p.AddComponent<Renderer>(); p.AddComponent<Collider>(); });
        // Only products built with sound set get an AudioSource; in this catalogue that is the
        // desk lamp.
        if (sound) model.AddComponent<AudioSource>().clip = new AudioClip { name = "sound:" + shownName };
        var handler = model.AddComponent<VariationHandler>();
        foreach (var (colour, description) in variants)
        {
            var v = model.AddComponent<Variation>();
            v.components = parts;
            // One material is made per part, in the parts' order: "Desk lamp red base", then "Desk
            // lamp red top". Program.cs prints these names per renderer.
            v.materials = parts.Select(p => new Material { name = $"{shownName} {colour} {p.name.ToLower()}" }).ToList();
            (v.code, v.highRender, v.URL, v.description) = ($"{prefabName}-{colour}", Tex($"render:{shownName} {colour}"), $"https://example.com/shop/{prefabName}-{colour}", description);
            handler.variations.Add(v);
        }
        Player.Asset(model, "3D/" + prefabName);

        var entry = new GameObject(name);
        var i = entry.AddComponent<Info>();
        (i.name, i.category, i.subcategory, i.shownName, i.prefabName) = (name, category, category, shownName, prefabName);
        (i.lowRender, i.position, i.orientation) = (Tex("low:" + shownName), new Vector3(0, 0.05f, 0), new Vector3(0, 90, 0));
        Player.Asset(entry);
        return entry;
    }
}
