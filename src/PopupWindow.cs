/*
 * Shows a titled message popup, with an option to hide the background tiles, from either
 * ready-made text or localization keys.
 */
using UnityEngine;

public class PopupWindow : BaseWindow {
    [SerializeField]
    private Transform _backTiles;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _description;

    public static void Open(string title, string description, bool showBackTiles = true) {
        var window = UI.ShowWindow<PopupWindow>("PopupWindow", false);
        window._backTiles.gameObject.SetActive(showBackTiles);
        window._title.text = title;
        window._description.text = description;
    }

    public static void OpenLocolize(string titleKey, string descriptionKey, bool showBackTiles = true) {
        // A null or empty title key gives an empty title without a lookup; the description key is
        // always looked up.
        Open(string.IsNullOrEmpty(titleKey) ? string.Empty : Localization.Get(titleKey), Localization.Get(descriptionKey), showBackTiles);
    }
}
