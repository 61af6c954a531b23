/*
 * Lists the language buttons and, when one is clicked, sets that language for localization and
 * leaves the screen.
 */
using UnityEngine;

public class LanguageScreen : BaseScreen
{
    [SerializeField] private Transform _buttonsContainer;
    private UILangButton[] _buttons;

    protected void Awake()
    {
        // Collected once, including inactive buttons, so OnEnable and OnDisable add and remove
        // handlers on the same set.
        _buttons = _buttonsContainer.GetComponentsInChildren<UILangButton>(true);
    }

    protected void OnEnable()
    {
        foreach (UILangButton btn in _buttons)
        {
            UIEventListener.Get(btn.gameObject).onClick += ChangeLanguageHandler;
        }
    }

    protected void OnDisable()
    {
        foreach (UILangButton btn in _buttons)
        {
            UIEventListener.Get(btn.gameObject).onClick -= ChangeLanguageHandler;
        }
    }

    public void ChangeLanguageHandler(GameObject go)
    {
        UILangButton btn = go.GetComponent<UILangButton>();
        // A click on an object without a UILangButton changes nothing.
        if (btn != null)
        {
            Localization.language = btn.Language;
            UI.BackFromScreen();
        }
    }
}
