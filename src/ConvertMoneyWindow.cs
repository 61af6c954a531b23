/*
 * Asks the user to confirm a currency conversion: Open shows the window with both amounts and
 * stores a callback, and OnConvert runs that callback.
 */
using System;

public class ConvertMoneyWindow : BaseWindow {
    public UILabel MoneyFrom;
    public UILabel MoneyTo;

    private event Action onConvert;

    public static void Open(string moneyFrom, string moneyTo, Action onSuccess) {
        var window = UI.ShowWindow<ConvertMoneyWindow>("ConvertMoney", false);
        window.MoneyFrom.text = moneyFrom;
        window.MoneyTo.text = moneyTo;
        // Plain assignment replaces any callback left from an earlier Open.
        window.onConvert = onSuccess;
    }

    public void OnConvert() {
        if (onConvert != null) {
            onConvert();
        }
    }
}
