/*
 * Drives the kiosk app through Host, one test a job. The tests feed tap, key and wait lines to the
 * inherited Tap helper and assert on the screen lines it returns: path, text, any colour that is
 * not the default, and Animator bools that are set. Where the screen cannot show a result, a test
 * reads other things: component fields through Find, Player's scene state, console output caught
 * by Printed, or files on disk. A test that needs another screen size or a media server calls
 * Host.Start again, which loads Menu afresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, in its order.
public class JobTests : Kiosk
{
    [Fact]
    public void Layout_follows_the_screen_shape()
    {
        // The whole screen must be this one line, so the home page and every other category are
        // hidden, and the iPad variant of Safety is the one in use.
        Assert.Equal(new[] { "Canvas/Safety/iPad/Category3: Safety feature 4" },
            Tap("Home MenuManager.ShowLayout Safety", "Canvas MenuManager.ShowSafetyFeature Category3"));
        // 1920x1080 is wider than 4:3 (1.78 against 1.33). Host.Start sets the resolution before
        // it reloads Menu, so the Safety layout now picks its iPhone variant.
        Host.Start(1920, 1080, null);
        Assert.Equal(new[] { "Canvas/Safety/iPhone/Category7: Safety feature 3" },
            Tap("Home MenuManager.ShowLayout Safety", "Canvas MenuManager.ShowSafetyFeature Category7"));
    }

    [Fact]
    public void One_game_manager_survives_scene_loads()
    {
        GameManager first = GameManager.instance;
        // This makes a round trip to Configurator and back to Menu through Home, so Menu's scene
        // builder runs a second time.
        Tap("Home MenuManager.LoadScene Configurator", "Canvas UIManager.Home");
        Assert.Same(first, GameManager.instance);
        // This == is the stubbed Unity operator, which is true for a destroyed object, so the
        // check fails if the kept manager was destroyed during the loads.
        Assert.False(first == null);
        // The rebuilt Menu may not leave a second object named GameManager beside the kept one.
        Assert.Single(Player.objects, o => o.name == "GameManager");
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void Back_returns_through_the_layouts_shown_to_the_home_page()
    {
        string[] home = { "Canvas/Home/Title: Jalvaro S9300" };
        Assert.Equal(home, Host.Screen());
        // Three layouts open in turn. Each Back or Escape below must step one back: from
        // Dimensions to Downloads, then to Escalator, then home.
        Tap("Home MenuManager.ShowLayout Escalator", "Home MenuManager.ShowLayout Downloads", "Home MenuManager.ShowLayout Dimensions");
        Assert.Contains("Canvas/Downloads/Dropdowns/DropdownEN: Brochures in English", Tap("Canvas MenuManager.Back"));
        Assert.Contains("Canvas/Escalator/Title: The S9300 escalator", Tap("key Escape"));
        Assert.Equal(home, Tap("key Escape"));
        // Once the way back is used up, Escape on the home page changes nothing.
        Assert.Equal(home, Tap("key Escape"));
    }

    [Fact]
    public void Side_and_language_panels_toggle()
    {
        // An open panel shows as its Animator bool. Host.Screen lists only bools that are true, so
        // the second tap must set it false.
        Assert.Contains("Canvas/SidePanel [Side Panel]", Tap("Canvas MenuManager.ShowHideSidePanel"));
        Assert.DoesNotContain("Canvas/SidePanel [Side Panel]", Tap("Canvas MenuManager.ShowHideSidePanel"));
        Assert.Contains("Canvas/LanguagePanel [Side Panel]", Tap("Canvas MenuManager.ShowHideLanguagePanel"));
    }

    [Fact]
    public void Menu_pop_ups_and_highlights()
    {
        Tap("Home MenuManager.ShowLayout Escalator");
        // After SelectPopUp 1, only Page1's text may show under the pop-up.
        List<string> screen = Tap("Canvas MenuManager.OpenPopUpMenu PopUp", "Canvas MenuManager.SelectPopUp 1");
        Assert.Equal(new[] { "Canvas/PopUp/Pages/Page1: Feature 2 in detail" }, screen.Where(l => l.StartsWith("Canvas/PopUp")));
        // The pop-up's ScrollRect must now scroll the chosen page, so its content is switched to
        // that page's RectTransform.
        Assert.Same(Find<RectTransform>("Page1"), Find<ScrollRect>("PopUp").content);
        Assert.DoesNotContain(Tap("Canvas MenuManager.ClosePopUpMenu PopUp"), l => l.StartsWith("Canvas/PopUp"));

        // The taps come in pairs, and the later tap of each pair must win.
        screen = Tap("TabFeatures MenuManager.ChangeButtonColor TabFeatures", "TabSafety MenuManager.ChangeButtonColor TabSafety",
            "Feature2 MenuManager.HightlightFeature Feature2", "Feature1 MenuManager.HightlightFeature Feature1",
            "Bubble0 MenuManager.HightlightBubble Bubble0", "Bubble2 MenuManager.HightlightBubble Bubble2");
        string tabs = "Canvas/Escalator/Tabs/", features = "Canvas/Escalator/Features/", bubbles = "Canvas/Escalator/Bubbles/";
        // TabFeatures has no colour in its line because Host.Screen omits black text, which means
        // it went back to black.
        foreach (string line in new[]
        {
            tabs + "TabSafety/Text: Safety RGBA(1.000, 0.000, 0.000, 1.000)", tabs + "TabFeatures/Text: Features",
            features + "Feature1/Icon " + Red, features + "Feature1/Name: Feature 2 " + Red, features + "Feature2/Name: Feature 3 " + Grey,
            bubbles + "Bubble2/Number: 3 " + Red, bubbles + "Bubble2/Dot " + Red, bubbles + "Bubble0/Line RGBA(0.300, 0.300, 0.300, 1.000)",
        })
            Assert.Contains(line, screen);
        Assert.DoesNotContain(features + "Feature2/Icon " + Red, screen);
        // Only Bubble2, the bubble tapped last, gets the circleRed sprite.
        Assert.Equal(new[] { "circleGray", "circleGray", "circleRed" }, new[] { 0, 1, 2 }.Select(i => Find<Image>("Bubble" + i).sprite.name));
    }

    [Fact]
    public void Leaving_the_menu_loads_the_configurator_and_the_product_page()
    {
        Assert.Contains("OpenURL http://www.liftmaker.example/en/mobility-solutions/products.html", Printed(() => Tap("Home MenuManager.GoURL")));
        // This is called directly rather than through Tap. Tap's Settle would run at least a
        // second and finish the load before the Loading text could be read.
        Find<MenuManager>("Canvas").StartLoadConfigurator();
        Assert.Contains("Canvas/Loading: Loading...", Host.Screen());
        // A wait line runs frames for its seconds and returns without Settle. The Configurator
        // must therefore be loaded, with its first top button red, within 0.1 s of game time.
        Assert.Contains("Canvas/TopButtons/Top0 " + Red, Tap("wait 0.1"));
        Assert.Equal("Configurator", Player.activeScene);
    }

    [Fact]
    public void Carousel_snaps_to_slides_and_opens_the_one_shown()
    {
        string slides = "Canvas/Escalator/Slides/";
        List<string> screen = Tap("Home MenuManager.ShowLayout Escalator");
        Assert.Contains(slides + "Caption0: Slide 1", screen);
        // The left arrow shows grey only once the carousel is past the first slide, and the right
        // arrow stops showing grey on the last slide.
        Assert.DoesNotContain(slides + "ArrowLeft " + Grey, screen);
        screen = Tap("ArrowRight ScrollRectSnap.Right");
        Assert.Contains(slides + "Caption1: Slide 2", screen);
        Assert.Contains(slides + "ArrowLeft " + Grey, screen);
        screen = Tap("ArrowRight ScrollRectSnap.Right");
        Assert.Contains(slides + "Caption2: Slide 3", screen);
        Assert.DoesNotContain(slides + "ArrowRight " + Grey, screen);
        // Two Right taps reach the last slide, which sits at horizontalNormalizedPosition 1,
        // checked to three decimals.
        Assert.Equal(1f, Find<ScrollRect>("Slides").horizontalNormalizedPosition, 3);
        Assert.Contains(slides + "Caption1: Slide 2", Tap("ArrowLeft ScrollRectSnap.Left"));

        // The drag begins through the handler, then the position is moved by hand to 0.2. That is
        // nearer the first slide's 0 than the next slide, so DragEnd must snap back to slide 1 at
        // position 0.
        Tap("Slides ScrollRectSnap.OnDrag");
        Find<ScrollRect>("Slides").horizontalNormalizedPosition = 0.2f;
        Assert.Contains(slides + "Caption0: Slide 1", Tap("Slides ScrollRectSnap.DragEnd"));
        Assert.Equal(0f, Find<ScrollRect>("Slides").horizontalNormalizedPosition, 3);

        screen = Tap("Slides ScrollRectSnap.SetSlideNumber 2", "Slides ScrollRectSnap.OnClick SlidePopup");
        Assert.Contains(slides + "Caption2: Slide 3", screen);
        Assert.Equal(new[] { "Canvas/Escalator/SlidePopup/Backdrop RGBA(0.000, 0.000, 0.000, 0.500)", "Canvas/Escalator/SlidePopup/SlideImage2 " + Grey },
            screen.Where(l => l.Contains("SlidePopup")));

        // Two taps on an arrow before the snap ends move one slide, and a tap opens that slide.
        Tap("SlideImage2 PopupController.ClosePopupImage");
        // These are called directly so that both land before any frame runs, while the first snap
        // is still under way. Through Tap, Settle would finish each snap first.
        Find<ScrollRectSnap>("Slides").Left();
        Find<ScrollRectSnap>("Slides").Left();
        screen = Tap("Slides ScrollRectSnap.OnClick SlidePopup");
        Assert.Contains(slides + "Caption1: Slide 2", screen);
        Assert.Contains("Canvas/Escalator/SlidePopup/SlideImage1 " + Grey, screen);
    }

    [Fact]
    public void Pop_up_image_hides_and_closes()
    {
        Tap("Home MenuManager.ShowLayout Escalator", "Slides ScrollRectSnap.OnClick SlidePopup");
        // Hide sets the image's Hide Animator bool while the pop-up stays open; Close then removes
        // every SlidePopup line.
        Assert.Contains("Canvas/Escalator/SlidePopup/SlideImage0 [Hide]", Tap("SlideImage0 PopupController.HidePopupImage"));
        Assert.DoesNotContain(Tap("SlideImage0 PopupController.ClosePopupImage"), l => l.Contains("SlidePopup"));
    }

    [Fact]
    public void Only_the_dropdown_of_the_chosen_language_shows()
    {
        // LanguageInt is static, so it is set back in finally even if Tap throws; this keeps other
        // tests on language 1.
        LocalizeTools.LanguageInt = 2;
        List<string> screen;
        try { screen = Tap("Home MenuManager.ShowLayout Downloads"); }
        finally { LocalizeTools.LanguageInt = 1; }
        Assert.Contains("Canvas/Downloads/Dropdowns/DropdownDE: Broschüren auf Deutsch", screen);
        Assert.DoesNotContain(screen, l => l.Contains("DropdownEN"));
    }

    [Fact]
    public void Brochures_and_videos_download_open_and_play()
    {
        // 300,000 seeded random bytes take at least five reads of the web request stub's
        // 65,536-byte buffer, so the saved file must be those chunks joined in order.
        byte[] brochure = new byte[300000];
        new Random(1).NextBytes(brochure);
        Dictionary<string, byte[]> files = new Dictionary<string, byte[]> { ["/brochures/brochure.pdf"] = brochure };
        using HttpListener server = Serve(files);
        // The app takes the server's address as its media URL. The trailing '/' is cut because the
        // requested paths begin with one.
        Host.Start(2048, 1536, server.Prefixes.First().TrimEnd('/'));
        Tap("Home MenuManager.ShowLayout Downloads");

        List<string> screen = Tap("brochure FileManager.DownloadPDF brochure");
        string path = Path.Combine(Application.persistentDataPath, "brochures", "brochure.pdf");
        Assert.Equal(brochure, File.ReadAllBytes(path));
        // A finished download hides the brochure's overlay, while the video's overlay stays grey
        // until its own download.
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Downloads/brochure/Overlay"));
        Assert.Contains("Canvas/Downloads/video/Overlay/Icon " + Grey, screen);
        Assert.Contains("OpenURL " + path, Printed(() => Tap("brochure FileManager.OpenPDF")));

        // A file the server does not have is not saved, and its download button comes back.
        Assert.Contains("Canvas/Downloads/video/Overlay/Icon " + Grey, Tap("video FileManager.DownloadVideo video"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "videos", "video.mp4")));
        // The video is added to the served files only now, so the same download tap succeeds on
        // its second try.
        files["/videos/video.mp4"] = Mp4(2);
        Assert.DoesNotContain(Tap("video FileManager.DownloadVideo video"), l => l.StartsWith("Canvas/Downloads/video/Overlay"));
        Assert.Contains("Canvas/VideoController/Pause: Pause", Tap("video FileManager.PlayVideo"));
        // The PlayVideo tap's Settle ran a second or more, so with this wait over 2.5 s of game
        // time have passed since play began. By then the clip must have ended, closing the
        // controller.
        Assert.DoesNotContain(Tap("wait 1.5"), l => l.StartsWith("Canvas/VideoController"));
        Assert.Null(GameObject.Find("Video Camera"));
    }

    [Fact]
    public void Video_pauses_resumes_and_closes()
    {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "videos"));
        // The clip is written straight into the videos folder, so PlayVideo finds it without a
        // download.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "videos", "video.mp4"), Mp4(3));
        Tap("Home MenuManager.ShowLayout Downloads", "video FileManager.PlayVideo", "VideoController VideoController.PauseVideo");
        // The clip was paused right after it started and does not advance, so 5 s later the
        // controller is still open.
        Assert.Contains("Canvas/VideoController/Pause: Pause", Tap("wait 5"));
        Tap("VideoController VideoController.PauseVideo");
        // A second PauseVideo resumes playback.
        Assert.True(Find<UnityEngine.Video.VideoPlayer>("Video Camera").isPlaying);
        Assert.DoesNotContain(Tap("VideoController VideoController.CloseVideo"), l => l.StartsWith("Canvas/VideoController"));
        Assert.Null(GameObject.Find("Video Camera"));
    }

    [Fact]
    public void Configurator_tabs_menus_options_and_panels()
    {
        Tap("Home MenuManager.LoadScene Configurator");
        EscalatorManager escalator = Find<EscalatorManager>("EscalatorManager");
        // These choices are set before LoadButtons, so the buttons it builds must mark Blue and
        // Purple as chosen, in red.
        escalator.esc.handrailColor = HandrailColor.Blue;
        escalator.esc.rgbLighting = RgbLighting.Purple;
        List<string> screen = Tap("Canvas UIManager.LoadButtons", "Top3 UIManager.SelectPanel 3", "Canvas UIManager.SelectMenu 4");
        string panel = "Canvas/SelectPanel/Panel3/";
        Assert.Contains("Canvas/TopButtons/Top3 " + Red, screen);
        Assert.DoesNotContain("Canvas/TopButtons/Top0 " + Red, screen);
        Assert.Contains(panel + "MenuList/List/Items/Item4: RgbLighting " + Red, screen);
        Assert.Contains(panel + "RgbLighting/Scroll/Buttons/Purple RGBA(1.000, 0.000, 0.000, 1.000)", screen);
        Assert.Equal(Color.red, Find<Image>("Blue").color);
        // Choosing panel 3 also moves the main camera to the position of CameraPosition3.
        Assert.Equal(Find<Transform>("CameraPosition3").position, Find<Transform>("Main Camera").position);

        screen = Tap("Orange UIManager.HighlightButton");
        Assert.Contains(panel + "RgbLighting/Scroll/Buttons/Orange/Text: Orange RGBA(1.000, 0.000, 0.000, 1.000)", screen);
        // Highlighting Orange must take the red from Purple.
        Assert.DoesNotContain(screen, l => l.Contains("Purple RGBA(1.000"));

        // The select panel starts open, so the first toggle clears its bool and the second sets it
        // again.
        Assert.DoesNotContain("Canvas/SelectPanel [Select Panel]", Tap("Canvas UIManager.ShowHideSelectPanel"));
        Assert.Contains("Canvas/SelectPanel [Select Panel]", Tap("Canvas UIManager.ShowHideSelectPanel"));
        Assert.Contains("Canvas/SidePanel [Side Panel]", Tap("Canvas UIManager.ShowHideSidePanel"));
        Assert.Contains("Canvas/Popup: Configurator help", Tap("Canvas UIManager.ShowPopup Popup"));
        Assert.DoesNotContain("Canvas/Popup: Configurator help", Tap("Canvas UIManager.ClosePopup Popup"));
    }

    [Fact]
    public void Back_and_Home_reopen_the_menu_on_the_right_layout()
    {
        Tap("Home MenuManager.LoadScene Configurator", "Canvas UIManager.SetMenu 4");
        Assert.Contains("Canvas/Escalator/Title: The S9300 escalator", Tap("Canvas UIManager.Back"));
        Tap("Home MenuManager.LoadScene Configurator");
        // After going back to Configurator, Home must reopen Menu on the Dimensions layout, as its
        // Angle30 text shows.
        Assert.Contains("Canvas/Dimensions/Angles/Angle30/Text: 30", Tap("Canvas UIManager.Home"));
    }

    [Fact]
    public void Dimension_sheet_follows_angle_width_and_rise()
    {
        // The inputs are given in turn: angle 35, width 600, rise 5000, the Angle35 button, then
        // Eco and energy option 3. Every listed line must show afterwards.
        List<string> screen = Tap("Home MenuManager.ShowLayout Dimensions", "Sheet DimentionManager.SetAngle 35", "Sheet DimentionManager.SetWidth 600",
            "Sheet DimentionManager.ChangeInput 5000", "Angle35 DimentionManager.SetActiveButton Angle35",
            "Sheet DimentionManager.SetEco 3", "Sheet DimentionManager.SetEnegryA 3");
        foreach (string line in new[]
        {
            "Angle: 35°", "StepHeight: 229", "DeckingHeight: 923", "LenghtTopSpace: 3285", "LenghtBottomBegin: 2389",
            "LenghtTopMiddle: 7140", "TotalLenght0: 11943 ± 5", "TotalLenght1: 11943 ± 5", "Height: 5000 ± 5",
            "WidthA: 600", "WidthB: 750", "WidthC: 894", "WidthD: 1065", "WidthE: 1130", "TransportWidth: 1065", "Capacity: 3600/h",
            "LoadTop0: 51 kN", "LoadBottom1: 45 kN", "TransportLoad: 60 kN", "TransportH1: 2187", "TransportH2: 2957", "TransportLenght: 13537",
            "EcoPremium1 " + Red, "EcoPlus1 " + Red, "EnergyA1 " + Red,
        })
            Assert.Contains("Canvas/Dimensions/Sheet/" + line, screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Dimensions/Sheet/EcoPremium0"));
        // ChangeInput writes the rise back into the RiseText field.
        Assert.Equal("5000", Find<InputField>("RiseText").text);
        Assert.Contains("Canvas/Dimensions/Angles/Angle35 " + Red, screen);
        Assert.Contains("Canvas/Dimensions/Angles/Angle30 " + Grey, screen);
    }

    [Fact]
    public void Dimension_sheet_is_saved_to_the_gallery_as_a_JPEG()
    {
        // The start is set a second back, so a file written during the test still counts despite
        // coarse file times.
        DateTime start = DateTime.UtcNow.AddSeconds(-1);
        List<string> screen = null;
        // The texture stub logs "out of bounds" for a rect that does not fit both textures, so the
        // saving code must read a rect that fits.
        Assert.DoesNotContain("out of bounds", Printed(() => screen = Tap("Home MenuManager.ShowLayout Dimensions", "Sheet DimentionManager.SaveDimentionSheet Sheet")));
        Assert.Contains("Canvas/Dimensions/Popup: Successfully saved to the Gallery", screen);
        // Only a file written since the test began counts, as others matching the name may already
        // be in the gallery folder.
        string saved = Directory.GetFiles("/sdcard/DCIM/Camera/", "Jalvaro S9300 Dimention Sheet *.jpg").Single(f => File.GetLastWriteTimeUtc(f) >= start);
        // FF D8 FF begins every JPEG file: the start-of-image marker and the first byte of the
        // next marker. Only the format is checked.
        Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(saved).Take(3));
    }
}
