/*
 * A full-screen UI page that UISystem shows and hides together with its dependent objects; it
 * records the screen it was opened from, for back navigation.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour
{
    public string Name;
    public BaseScreen HardBackScreen;
    public bool IgnorBackScreen;

    [HideInInspector]
    public BaseScreen FromScreen;

    public GameObject[] DependentObjects;

    public virtual void Init()
    {
        if (string.IsNullOrEmpty(Name))
        {
            Name = gameObject.name;
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        foreach (var dependentObject in DependentObjects)
        {
            dependentObject.SetActive(true);
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        foreach (var dependentObject in DependentObjects)
        {
            dependentObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when it has handled back itself; UISystem.OnBack then stops, and on false it
    /// falls back to screen history.
    /// </summary>
    public virtual bool OnBack()
    {
        if (HardBackScreen != null)
        {
            UI.ShowScreen(HardBackScreen);
            return true;
        }

        return false;
    }
}
