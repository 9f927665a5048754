/*
 * Checks three kiosk rules, each on a fresh kiosk. Panel taps that come too soon after a previous
 * one are dropped. A rise typed on the dimensions sheet is clamped, and the loads and length are
 * recomputed from it. Without internet, a download shows a popup and writes nothing, while a
 * brochure already on disk counts as downloaded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the jobs rest on.
public class RuleTests : Kiosk
{
    [Fact]
    public void Panel_taps_inside_half_a_second_are_ignored()
    {
        MenuManager menu = Find<MenuManager>("Canvas");
        menu.ShowHideSidePanel();
        menu.ShowHideLanguagePanel();
        // Both the language tap straight after the side tap and this side tap after 29 frames are
        // expected to be ignored.
        for (int i = 0; i < 29; i++) Player.Frame();
        menu.ShowHideSidePanel();
        Assert.True(Find<Animator>("SidePanel").GetBool("Side Panel"));
        Assert.False(Find<Animator>("LanguagePanel").GetBool("Side Panel"));
        // After 31 frames in all, the next side tap is taken and closes the panel.
        Player.Frame();
        Player.Frame();
        menu.ShowHideSidePanel();
        Assert.False(Find<Animator>("SidePanel").GetBool("Side Panel"));
    }

    [Fact]
    public void Typed_rise_is_clamped_to_3000_6000_and_text_that_is_no_number_keeps_it()
    {
        string sheet = "Canvas/Dimensions/Sheet/";
        // 5000 lies inside the range, so the sheet shows it along with the loads and total length
        // computed from it.
        List<string> screen = Tap("Home MenuManager.ShowLayout Dimensions", "Sheet DimentionManager.ChangeSlider 5000");
        foreach (string line in new[] { "Height: 5000 ± 5", "LoadBottom0: 70 kN", "LoadTop1: 76 kN", "TransportLoad: 72 kN", "TotalLenght0: 13369 ± 5" })
            Assert.Contains(sheet + line, screen);
        // 9000 is above 6000, so both the text and the slider settle on 6000.
        Assert.Contains(sheet + "Height: 6000 ± 5", Tap("Sheet DimentionManager.ChangeSlider 9000"));
        Assert.Equal(6000, Find<Slider>("RiseSlider").value);
        // Text that is no number leaves the previous 6000 in place.
        Assert.Contains(sheet + "Height: 6000 ± 5", Tap("Sheet DimentionManager.ChangeSlider abc"));
        // 1000 is below 3000, so it is raised to 3000.
        Assert.Contains(sheet + "Height: 3000 ± 5", Tap("Sheet DimentionManager.ChangeSlider 1000"));
    }

    [Fact]
    public void Offline_downloads_nothing_and_a_file_already_there_is_marked_downloaded()
    {
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "brochures"));
        // A file written before any tap stands for a brochure that is already downloaded.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "brochures", "brochure.pdf"), "%PDF");
        // The network is switched off after the constructor made it reachable.
        Application.internetReachability = NetworkReachability.NotReachable;
        List<string> screen = Tap("Home MenuManager.ShowLayout Downloads", "video FileManager.DownloadVideo video");
        Assert.Contains("Canvas/Downloads/DownloadPopup: Please connect to internet to download", screen);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "videos", "video.mp4")));
        Assert.Contains("Canvas/Downloads/video/Overlay/Icon " + Grey, screen);
        Assert.Equal(FileState.Downloaded, Find<FileManager>("brochure").fileState);
        // The downloaded brochure shows no overlay lines at all.
        Assert.DoesNotContain(screen, l => l.StartsWith("Canvas/Downloads/brochure/Overlay"));
    }
}
