// Plays the part of Unity's scene files, which are not here: builds the objects of "Menu" or "Configurator" when
// that scene becomes the active one, every reference wired as the scene would. Art is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Set by Host.Start from the command line before the first scene is built. When it is null,
    /// each FileManager keeps the httpUrl it already has (see the Downloads loop).
    /// </summary>
    public static string mediaUrl;
    static readonly Color grey = new Color(0.6f, 0.6f, 0.6f), darkGrey = new Color(0.3f, 0.3f, 0.3f), red = new Color(0.8627451f, 0, 0);

    // The option menus of the configurator's five tabs, in the order UIManager.LoadButtons reads them.
    static readonly Type[][] options =
    {
        new[] { typeof(BalustradeMaterial), typeof(HandrailColor), typeof(HandrailProduct), typeof(DirectionIndication), typeof(StepWidth) },
        new[] { typeof(DeckingMaterial), typeof(SkirtingMaterial), typeof(Combs), typeof(Combplete), typeof(StepColor), typeof(StepColorEdges), typeof(StepGapLighting), typeof(ControlBox) },
        new[] { typeof(SkirtingMaterial), typeof(HandrailEntry), typeof(CombplateLighting) },
        new[] { typeof(CladdingPanel), typeof(CladdingMaterial), typeof(BalustradeLighting), typeof(TrussLighting), typeof(RgbLighting) },
        new[] { typeof(SpotLighting) },
    };

    /// <summary>
    /// Called as Player.buildScene with the name of the scene being loaded. Every name other than
    /// "Menu" builds the configurator, and each build starts with its own EventSystem.
    /// </summary>
    public static void Build(string scene)
    {
        // Host.Tap marks the tapped object as selected through EventSystem.current, so each scene
        // needs one.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        if (scene == "Menu") Menu();
        else Configurator();
    }

    /// <summary>
    /// New objects carry a RectTransform, as UI objects do. Host.Show skips an inactive object
    /// together with all its children, so an object made inactive here stays off the listed screen
    /// until some script activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Labels start black, a colour Host.Show leaves out. Only labels that a caller recolours
    /// (grey, dark grey or red) get their colour printed after their text.
    /// </summary>
    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        label.color = Color.black;
        return label;
    }

    /// <summary>
    /// Host.Show lists an enabled image only when its colour is not white, so white buttons and
    /// icons appear only through their Text children.
    /// </summary>
    static Image Picture(string name, GameObject parent, Color color, bool active = true)
    {
        Image image = Make(name, parent, active).AddComponent<Image>();
        image.color = color;
        return image;
    }

    // A row of buttons, each an Image with a Text child.
    static GameObject Row(string name, GameObject parent, params string[] labels)
    {
        GameObject row = Make(name, parent);
        foreach (string label in labels)
        {
            // Each button is named after the row, with its trailing s's trimmed, plus its label:
            // row "Tabs" with label "Overview" gives "TabOverview", and row "Widths" with "600"
            // gives "Width600".
            Image button = Picture(name.TrimEnd('s') + label, row, Color.white);
            button.gameObject.AddComponent<Button>();
            Label("Text", button.gameObject, label);
        }
        return row;
    }

    // A [SerializeField] private field, set the way Unity's loader sets it.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Builds the menu scene. Home is the only screen active at first; the other four screens, the
    /// video camera, the pop-ups and the loading label all start hidden.
    /// </summary>
    static void Menu()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject videoCamera = new GameObject("Video Camera");
        videoCamera.AddComponent<Camera>();
        videoCamera.AddComponent<VideoPlayer>();
        // Kept hidden and handed to each FileManager below.
        videoCamera.SetActive(false);

        GameObject canvas = Make("Canvas", null);
        canvas.AddComponent<Canvas>();
        // Matches the default size that Program passes to Host.Start, 2048x1536.
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(2048, 1536);
        MenuManager menu = canvas.AddComponent<MenuManager>();
        menu.customRed = red;
        menu.customGrey = grey;
        menu.customDarkGrey = darkGrey;
        // The bubbles below get this very Sprite object, so a bubble's sprite is the same instance
        // as menu.circleGray until a script replaces it.
        menu.circleGray = new Sprite { name = "circleGray" };
        menu.circleRed = new Sprite { name = "circleRed" };

        GameObject home = Make("Home", canvas);
        Label("Title", home, "Jalvaro S9300");

        GameObject escalator = Make("Escalator", canvas, false);
        Label("Title", escalator, "The S9300 escalator");
        Row("Tabs", escalator, "Overview", "Features", "Safety");
        GameObject slides = Make("Slides", escalator);
        slides.AddComponent<ScrollRect>().vertical = false;
        ScrollRectSnap snap = slides.AddComponent<ScrollRectSnap>();
        // Three screens, matching the three captions that the loop below stores in texts.
        snap.screens = 3;
        snap.snapSpeed = 10;
        snap.inertiaCutoffMagnitude = 100;
        // Two grey images, each given a Button; the Select turns them into the Button array stored
        // in snap.arrows.
        snap.arrows = new[] { Picture("ArrowLeft", slides, grey), Picture("ArrowRight", slides, grey) }
            .Select(arrow => arrow.gameObject.AddComponent<Button>()).ToArray();
        snap.texts = new Text[3];
        GameObject slidePopup = Make("SlidePopup", escalator);
        // Half-transparent black backdrop, hidden at first.
        Picture("Backdrop", slidePopup, new Color(0, 0, 0, 0.5f), false);
        GameObject features = Make("Features", escalator);
        GameObject bubbles = Make("Bubbles", escalator);
        // Each pass i adds caption i, a hidden grey slide image with a PopupController and an
        // Animator, feature i with a white icon and a grey name, and bubble i with a dark-grey
        // number, line and dot. For example, i = 0 gives "Slide 1", "Feature 1" and the number
        // "1".
        for (int i = 0; i < 3; i++)
        {
            snap.texts[i] = Label("Caption" + i, slides, "Slide " + (i + 1));
            Image slide = Picture("SlideImage" + i, slidePopup, grey, false);
            slide.gameObject.AddComponent<PopupController>();
            slide.gameObject.AddComponent<Animator>();
            GameObject feature = Make("Feature" + i, features);
            Picture("Icon", feature, Color.white);
            Label("Name", feature, "Feature " + (i + 1)).color = grey;
            Image bubble = Picture("Bubble" + i, bubbles, Color.white);
            bubble.sprite = menu.circleGray;
            Label("Number", bubble.gameObject, (i + 1).ToString()).color = darkGrey;
            Picture("Line", bubble.gameObject, darkGrey);
            Picture("Dot", bubble.gameObject, darkGrey);
        }

        GameObject downloads = Make("Downloads", canvas, false);
        GameObject dropdowns = Make("Dropdowns", downloads);
        // SelectDropdown's private _localizedDropdowns gets the GameObjects of two labels, and
        // both are left active.
        Set(dropdowns.AddComponent<SelectDropdown>(), "_localizedDropdowns", new[]
        {
            Label("DropdownEN", dropdowns, "Brochures in English").gameObject,
            Label("DropdownDE", dropdowns, "Broschüren auf Deutsch").gameObject,
        });
        GameObject videoController = Make("VideoController", canvas, false);
        videoController.AddComponent<VideoController>();
        Label("Pause", videoController, "Pause");
        // One hidden, empty label, shared as the popup of both FileManagers.
        GameObject popup = Label("DownloadPopup", downloads, "", false).gameObject;
        foreach (string file in new[] { "brochure.pdf", "video.mp4" })
        {
            // Each item is named after its file up to the dot: "brochure.pdf" gives "brochure" and
            // "video.mp4" gives "video".
            GameObject item = Make(file.Substring(0, file.IndexOf('.')), downloads);
            FileManager fileManager = item.AddComponent<FileManager>();
            fileManager.localPath = file;
            fileManager.obj = item;
            fileManager.popup = popup;
            fileManager.videoCamera = videoCamera;
            fileManager.videoController = videoController;
            // Only a URL given on the command line replaces the component's own httpUrl.
            if (mediaUrl != null) fileManager.httpUrl = mediaUrl;
            Label("Title", item, file);
            GameObject overlay = Make("Overlay", item);
            Picture("Icon", overlay, grey);
            // The red Fill sits inside a Loading object that starts hidden, under the overlay.
            Picture("Fill", Make("Loading", overlay, false), red);
        }

        GameObject safety = Make("Safety", canvas, false);
        // Its private iPad and iPhone fields get the two children of Safety made below.
        AspectRatioSwither ratio = canvas.AddComponent<AspectRatioSwither>();
        GameObject iPad = Make("iPad", safety), iPhone = Make("iPhone", safety);
        Set(ratio, "iPad", iPad);
        Set(ratio, "iPhone", iPhone);
        menu.safetyFeatureCategory = new GameObject[10];
        // Categories 0 to 4 go under iPad and 5 to 9 under iPhone, numbered i % 5 + 1, and only
        // the first of each group starts active. For example, i = 7 gives a hidden "Safety feature
        // 3" under iPhone.
        for (int i = 0; i < 10; i++)
            menu.safetyFeatureCategory[i] = Label("Category" + i, i < 5 ? iPad : iPhone, "Safety feature " + (i % 5 + 1), i % 5 == 0).gameObject;

        GameObject dimensions = Make("Dimensions", canvas, false);
        GameObject sheet = Make("Sheet", dimensions);
        DimentionManager dimentionManager = sheet.AddComponent<DimentionManager>();
        dimentionManager.customGrey = grey;
        dimentionManager.customRed = red;
        // Every public field of DimentionManager of type Text, Text[] or Image[] gets objects
        // named after the field under Sheet. Fields of other types are set by the lines after the
        // loop.
        foreach (FieldInfo field in typeof(DimentionManager).GetFields())
        {
            if (field.FieldType == typeof(Text)) field.SetValue(dimentionManager, Label(field.Name, sheet, ""));
            if (field.FieldType == typeof(Text[])) field.SetValue(dimentionManager, new[] { Label(field.Name + "0", sheet, ""), Label(field.Name + "1", sheet, "") });
            // Each Image array gets a visible grey image and a hidden red one.
            if (field.FieldType == typeof(Image[])) field.SetValue(dimentionManager, new[] { Picture(field.Name + "0", sheet, grey), Picture(field.Name + "1", sheet, red, false) });
        }
        dimentionManager.RiseText = Make("RiseText", sheet).AddComponent<InputField>();
        dimentionManager.RiseSlider = Make("RiseSlider", sheet).AddComponent<Slider>();
        dimentionManager.Popup = Label("Popup", dimensions, "", false).gameObject;
        // Gives the white buttons Angle30 and Angle35, then Width600, Width800 and Width1000 on
        // the next line.
        Row("Angles", dimensions, "30", "35");
        Row("Widths", dimensions, "600", "800", "1000");

        menu.UI = new[] { home, escalator, downloads, safety, dimensions };
        GameObject popUp = Make("PopUp", canvas, false);
        popUp.AddComponent<ScrollRect>();
        GameObject pages = Make("Pages", popUp);
        for (int i = 0; i < 3; i++) Label("Page" + i, pages, "Feature " + (i + 1) + " in detail");
        menu.popUp = popUp;
        (menu.sidePanel = Make("SidePanel", canvas)).AddComponent<Animator>();
        (menu.languagePanel = Make("LanguagePanel", canvas)).AddComponent<Animator>();
        menu.loading = Label("Loading", canvas, "Loading...", false).gameObject;
    }

    /// <summary>
    /// Builds the configurator scene: a camera under a pivot, and a UIManager on the canvas with
    /// five top buttons, five camera positions and five tab panels. Each panel holds one option
    /// menu per type in its row of options, with only the first menu active.
    /// </summary>
    static void Configurator()
    {
        GameObject pivot = new GameObject("CameraPivot");
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.parent = pivot.transform;
        GameObject canvas = Make("Canvas", null);
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.mainCamera = camera.AddComponent<Camera>();
        ui.escalatoManager = new GameObject("EscalatorManager").AddComponent<EscalatorManager>();
        ui.cameraPosition = new Transform[5];
        ui.topButtons = new Image[5];
        GameObject top = Make("TopButtons", canvas);
        ui.selectPanel = Make("SelectPanel", canvas);
        // The bool is set at build time, so Host.Show lists "Canvas/SelectPanel [Select Panel]"
        // from the start.
        ui.selectPanel.AddComponent<Animator>().SetBool("Select Panel", true);
        for (int tab = 0; tab < 5; tab++)
        {
            ui.cameraPosition[tab] = new GameObject("CameraPosition" + tab).transform;
            // One root object per tab, spaced 2 apart on x: tab 3 sits at (6, 1.6, -6).
            ui.cameraPosition[tab].position = new Vector3(2 * tab, 1.6f, -6);
            // Only the first tab's button starts red, so only Top0 has its colour listed.
            ui.topButtons[tab] = Picture("Top" + tab, top, tab == 0 ? red : Color.white);
            Label("Text", ui.topButtons[tab].gameObject, "Tab " + (tab + 1));
            // Only Panel0 starts active.
            GameObject panel = Make("Panel" + tab, ui.selectPanel, tab == 0);
            for (int i = 0; i < options[tab].Length; i++)
            {
                // Each option type gets the path Panel/TypeName/Scroll/Buttons, such as
                // Panel0/BalustradeMaterial, and only the first type's menu is active.
                GameObject buttons = Make("Buttons", Make("Scroll", Make(options[tab][i].Name, panel, i == 0)));
                // One white button per enum member, named and labelled with the member's name.
                foreach (string value in Enum.GetNames(options[tab][i]))
                    Label("Text", Picture(value, buttons, Color.white).gameObject, value);
            }
            // MenuList/List/Items holds one label per option type, the first red and the rest dark
            // grey, so every one of them has its colour listed.
            GameObject items = Make("Items", Make("List", Make("MenuList", panel)));
            for (int i = 0; i < options[tab].Length; i++)
                Label("Item" + i, items, options[tab][i].Name).color = i == 0 ? red : darkGrey;
        }
        (ui.sidePanel = Make("SidePanel", canvas)).AddComponent<Animator>();
        // Hidden help label, kept as the UIManager's popup.
        ui.popup = Label("Popup", canvas, "Configurator help", false).gameObject;
    }
}
