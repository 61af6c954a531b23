/*
 * A message window reached through the static Show. Show looks up the window named MessageBox,
 * fills its text through the subclass's SetValue, picks the buttons, stores the callbacks and
 * re-lays out the button grid. Each call replaces the stored callbacks, so only the latest caller
 * is notified.
 */
using System;

public abstract class MessageBox : BaseWindow
{
    public AUIGrid ButtonGrid;
    public UnityEngine.GameObject ButtonAccept;
    public UnityEngine.GameObject ButtonCancel;
    public UnityEngine.GameObject ButtonPurchase;

    private Action _onAccept;
    private Action _onCancel;

    protected abstract void SetValue(string caption, string body, int icon);
    
    /// <summary>
    /// The box hides before the callback runs, so the callback may reopen or reconfigure this same
    /// box.
    /// </summary>
    public void EventAccept()
    {
        Hide();

        if(_onAccept != null)
            _onAccept();
    }

    public void EventCancel()
    {
        Hide();

        if(_onCancel != null)
            _onCancel();
    }

    public static void Show(string caption, string body,
                            Action onAccept = null, Action onCancel = null, bool purchase = false)
    {
        Show(caption, body, -1, onAccept, onCancel, purchase);
    }

    public static void Show(string caption, string body, int icon,
                            Action onAccept = null, Action onCancel = null, bool purchase = false)
{
    var messageBox = UI.ShowWindow<MessageBox>("MessageBox");
    if (messageBox != null)
    {
        messageBox.SetValue(caption, body, icon);
        // With an accept callback, purchase swaps Accept for Purchase. Without one, Accept is
        // shown and Purchase hidden even when purchase is true.
        if (onAccept != null)
        {
            messageBox.ButtonAccept.SetActive(!purchase);
            messageBox.ButtonPurchase.SetActive(purchase);
        }
        else
        {
            messageBox.ButtonAccept.SetActive(true);
            messageBox.ButtonPurchase.SetActive(false);
        }

        // For example, onAccept set with purchase true shows only Purchase and Cancel.
        messageBox.ButtonCancel.SetActive(onCancel != null || purchase);

        messageBox._onAccept = onAccept;
        messageBox._onCancel = onCancel;

        messageBox.ButtonGrid.Reposition();
    }
}
}
