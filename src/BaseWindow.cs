/*
 * An overlay window that UISystem finds by Name, which defaults to the GameObject's name, and
 * shows or hides by activating it.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    public string Name;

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
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
