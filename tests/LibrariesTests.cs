/*
 * Checks project code built on the audio, UI and JSON libraries. Audio switches must mute the
 * playlist and every group bus and keep doing so after Host.Reset and a new start. The language
 * comes from the saved pref, else the system culture, else the default. MiniJSON round trips are
 * checked, and a UIPageList built from an inline prefab must slide a whole page over its drag time
 * after a short drag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's code on the NGUI, LeanTween, MasterAudio and MiniJSON replacements.
/// </summary>
public class LibrariesTests
{
    [Fact]
    public void AudioSwitchesMuteAndUnmuteAndAreKept()
    {
        TestData.Fresh();
        TestData.StartMain();
        var music = Object.FindObjectOfType<PlaylistController>();
        Assert.Equal(PlaylistController.PlaylistStates.Playing, music.PlaylistState);

        // Turning both switches off mutes the playlist controller and every MasterAudio bus.
        AudioSystem.IsMusicEnabled = false;
        AudioSystem.IsSoundsEnabled = false;
        Assert.True(music.isMuted);
        Assert.All(MasterAudio.GroupBuses, bus => Assert.True(bus.isMuted));

        // Reset and StartMain stand for a restart; the music object is looked up again and must
        // come back muted from the saved switches.
        Host.Reset();
        TestData.StartMain();
        music = Object.FindObjectOfType<PlaylistController>();
        Assert.True(music.isMuted);
        Assert.All(MasterAudio.GroupBuses, bus => Assert.True(bus.isMuted));

        // Turning music back on unmutes the playlist, which keeps playing.
        AudioSystem.IsMusicEnabled = true;
        Assert.False(music.isMuted);
        Assert.Equal(PlaylistController.PlaylistStates.Playing, music.PlaylistState);
    }

    /// <summary>
    /// A LanguageSystem with English as default and three languages with short names, and a
    /// LanguageScreen whose button container holds one Russian button with a collider.
    /// </summary>
    static readonly string LanguagePrefab =
        "{\"name\":\"Languages\",\"components\":[{\"type\":\"LanguageSystem\",\"fields\":{\"_defaultLanguage\":\"English\"," +
        "\"_availableLanguages\":[\"English\",\"Russian\",\"German\"],\"_shortNames\":[\"EN\",\"RU\",\"DE\"]}}]," +
        "\"children\":[{\"name\":\"Screen\",\"components\":[{\"type\":\"LanguageScreen\",\"fields\":{\"_buttonsContainer\":\"@Screen/Buttons\"}}]," +
        "\"children\":[{\"name\":\"Buttons\",\"children\":[{\"name\":\"Russian\",\"components\":[{\"type\":\"BoxCollider\"}," +
        "{\"type\":\"UILangButton\",\"fields\":{\"_language\":\"Russian\"}}]}]}]}]}";

    static string StartLanguages(string culture)
    {
        // The culture is set before the prefab is instantiated, and the language Localization
        // settled on is returned.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Object.Instantiate(TestData.Prefab("Languages", LanguagePrefab));
        return Localization.language;
    }

    [Fact]
    public void LanguageIsTheSavedOneElseTheSystemsElseTheDefaultAndTheScreenKeepsItsChoice()
    {
        // The UI culture is process-wide, so the finally puts it back for other tests.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            TestData.Fresh();
            // de-DE matches the available German; ja-JP matches none, so the default English is
            // used.
            Assert.Equal("German", StartLanguages("de-DE"));
            TestData.Fresh();
            Assert.Equal("English", StartLanguages("ja-JP"));

            // Choosing Russian on the screen saves it; after Reset the saved choice beats the
            // German system culture.
            Host.Tap("Languages(Clone)/Screen/Buttons/Russian");
            Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
            PlayerPrefs.Save();
            Host.Reset();
            Assert.Equal("Russian", StartLanguages("de-DE"));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void MiniJsonRoundTripsAnObjectAndAList()
    {
        var table = new Hashtable { { "name", "Ann" }, { "score", 42 } };
        var back = table.toJson().hashtableFromJson();
        Assert.Equal("Ann", back["name"]);
        // Numbers come back from MiniJSON as double, so 42 returns as 42.0.
        Assert.Equal(42.0, back["score"]);

        var list = "[1,\"two\",{\"three\":3}]".arrayListFromJson();
        Assert.Equal(3, list.Count);
        Assert.Equal("two", list[1]);
        Assert.Equal(3.0, ((Hashtable)list[2])["three"]);
        // An object where a list is expected gives null rather than a list.
        Assert.Null("{\"not\":\"a list\"}".arrayListFromJson());
    }

    [Fact]
    public void APageListSlidesToTheNextPageOverItsDragTime()
    {
        TestData.Fresh();
        // A page list with a distance of 600, a drag time of 1 second, a container, a swipe widget
        // and breadcrumbs of three dots and an indicator.
        var pages = Object.Instantiate(TestData.Prefab("Pages",
            "{\"name\":\"Pages\",\"components\":[{\"type\":\"UIPageList\",\"fields\":{\"_distance\":600,\"_dragTime\":1," +
            "\"_container\":\"@Container\",\"_draggable\":\"@Swipe:UIWidget\",\"_breadcrumbs\":\"@Dots:UIBreadcrumbs\"}}]," +
            "\"children\":[{\"name\":\"Container\"},{\"name\":\"Swipe\",\"components\":[{\"type\":\"UIWidget\"},{\"type\":\"BoxCollider\"}]}," +
            "{\"name\":\"Dots\",\"components\":[{\"type\":\"UIBreadcrumbs\",\"fields\":{\"_pages\":[\"@Dots/A\",\"@Dots/B\",\"@Dots/C\"],\"_indicator\":\"@Dots/I\"}}]," +
            "\"children\":[{\"name\":\"A\",\"components\":[{\"type\":\"UISprite\"}]},{\"name\":\"B\",\"components\":[{\"type\":\"UISprite\"}]}," +
            "{\"name\":\"C\",\"components\":[{\"type\":\"UISprite\"}]},{\"name\":\"I\",\"components\":[{\"type\":\"UISprite\"}]}]}]}"));
        Host.Frame();
        var list = pages.GetComponent<UIPageList>();
        var container = pages.transform.Find("Container");

        // A 40-unit drag to the left starts a slide; half a second in, the container sits between
        // the pages, and by 1.1 seconds it rests at -600 on page 1.
        Host.Drag("Pages(Clone)/Swipe", -40, 0);
        Host.Advance(0.5f);
        Assert.True(list.IsDragging);
        Assert.InRange(container.localPosition.x, -590f, -10f);
        Host.Advance(0.6f);

        Assert.False(list.IsDragging);
        Assert.Equal(1, list.CurrentPage);
        Assert.Equal(-600f, container.localPosition.x, 1);
    }
}
