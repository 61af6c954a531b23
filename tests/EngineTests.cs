/*
 * Tests build small scenes by hand, adding named children through Child or loading a prefab from
 * JSON with TestData.Prefab. They then check the project's UISystem, ObjectsPool, StringSaveParam
 * and UIItem on those scenes, advancing with Host.Frame or restarting with Host.Reset.
 */
using Game.ParamSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// The project's own UI, pool and saved params running on the engine stand-in.
/// </summary>
public class EngineTests
{
    /// <summary>
    /// Each call makes a fresh GameObject called name with one component of type T. Passing false
    /// to SetParent keeps its local position, rotation and scale as they are rather than its world
    /// placement.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void UISystemShowsItsStartScreenGoesBackThroughHistoryAndClosesWindowsFirst()
    {
        TestData.Fresh();
        var root = new GameObject("UI");
        var ui = root.AddComponent<UISystem>();
        var main = Child<BaseScreen>(root, "Main");
        var shop = Child<BaseScreen>(root, "Shop");
        var options = Child<BaseScreen>(root, "Options");
        var popup = Child<BaseWindow>(root, "Popup");
        ui.Screens = new[] { main, shop, options };
        ui.Windows = new[] { popup };
        ui.StartScreen = main;
        // One frame passes before the checks, and after it only the start screen is active.
        Host.Frame();

        Assert.True(main.gameObject.activeSelf);
        Assert.False(shop.gameObject.activeSelf || popup.gameObject.activeSelf);

        ui.ShowScreen("Shop");
        ui.ShowScreen("Options");
        ui.ShowWindow("Popup");
        // The first back press closes the open window and leaves Options current. Later presses
        // walk the screen history back, Options to Shop to Main, hiding the screen left behind.
        ui.OnBack();
        Assert.False(popup.gameObject.activeSelf);
        Assert.Same(options, ui.CurrentScreen);

        ui.OnBack();
        Assert.Same(shop, ui.CurrentScreen);
        Assert.False(options.gameObject.activeSelf);
        ui.OnBack();
        Assert.Same(main, ui.CurrentScreen);
    }

    [Fact]
    public void ObjectsPoolClonesItsPrefabWithChildrenAndReusesReleasedObjects()
    {
        TestData.Fresh();
        var root = new GameObject("Board");
        var prefab = Child<PooledObject>(root, "Tile");
        Child<UILabel>(prefab.gameObject, "Number").text = "7";
        prefab.gameObject.SetActive(false);
        var poolObject = new GameObject("Pool");
        // In Unity, Awake of a component added to an inactive object waits for activation. The
        // pool object stays inactive until its private _prefab is set through reflection.
        poolObject.SetActive(false);
        var pool = poolObject.AddComponent<ObjectsPool>();
        System.Action<string, object> set = (field, value) =>
            typeof(ObjectsPool).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(pool, value);
        set("_prefab", prefab);
        poolObject.SetActive(true);

        var first = pool.GetObject(true);
        Assert.Equal("7", first.GetComponentInChildren<UILabel>().text);
        Assert.NotSame(prefab, first);
        Assert.Same(pool.Root, first.transform.parent);

        pool.Release(first);
        Assert.False(first.gameObject.activeSelf);
        // The released object comes back on the next request. The request after that must give
        // another object, since the first is in use again.
        Assert.Same(first, pool.GetObject());
        Assert.NotSame(first, pool.GetObject());

        // A pool whose objects release themselves on disable gets every one of them back.
        set("_releaseObjectOnDisable", true);
        var shown = new[] { pool.GetObject(true), pool.GetObject(true), pool.GetObject(true) };
        pool.ReleaseAll();
        Assert.All(shown, item => Assert.False(item.gameObject.activeSelf));
    }

    [Fact]
    public void SavedParamsSurviveAReloadOfPlayerPrefsFromItsFile()
    {
        TestData.Fresh();
        new StringSaveParam("test_name", "Player").value = "Ann";
        PlayerPrefs.Save();
        Host.Reset();

        // Read back under the same key after the reset, the value is Ann, not the default Player.
        Assert.Equal("Ann", new StringSaveParam("test_name", "Player").value);
    }

    [Fact]
    public void APrefabLoadsInstantiatesAndShowsItsLabels()
    {
        TestData.Fresh();
        // The field _label names the child Title, and the card's Label then turns out to be that
        // child's UILabel.
        var prefab = TestData.Prefab("Card",
            "{ \"name\": \"Card\", \"components\": [ { \"type\": \"UIItem\", \"fields\": { \"Id\": 4, \"_label\": \"@Title\" } }, { \"type\": \"BoxCollider\" } ]," +
            "  \"children\": [ { \"name\": \"Title\", \"components\": [ { \"type\": \"UILabel\", \"fields\": { \"text\": \"Four\" } } ] } ] }");

        var card = Object.Instantiate(prefab).GetComponent<UIItem>();

        Assert.Equal(4, card.Id);
        Assert.Same(card.transform.Find("Title").GetComponent<UILabel>(), card.Label);
        Assert.Contains("Card(Clone)/Title  \"Four\"", Host.View());
        // The card carries a BoxCollider and is listed with [tap] in the view.
        Assert.Contains("Card(Clone)  [tap]", Host.View());
    }
}
