/*
 * Shows the daily bonus: the reward scaled by the streak length, the coin icon for its currency,
 * and a pointer over the current day. DaysInRow and CurrencyValue must be set before Show is
 * called.
 */
using UnityEngine;

public class DailyBonusScreen : BaseScreen
{
    [SerializeField] private UISprite _coinIcon;
    [SerializeField] private UILabel _reward;
    [SerializeField] private Transform[] _daysTransforms;
    [SerializeField] private Transform _pointer;
    [SerializeField] private UILabel[] _dayLabels;
    [SerializeField] private GameObject _description;

    public int DaysInRow { get; set; }
    public CurrencyValue CurrencyValue { get; set; }

    public override void Show()
    {
        base.Show();
        // A streak of 0 counts as day 1; the reward is value × day, for example 10 × 3 = 30 on day
        // 3.
        int day = Mathf.Max(1, DaysInRow);
        _reward.text = (CurrencyValue.Value*day).ToString();
        _coinIcon.spriteName = CurrencyValue.Currency == Currency.Daliton ? "blue_coin" : "gold_coin";
        _coinIcon.MakePixelPerfect();
        // The description shows only before the last bonus day.
        _description.SetActive(day < ProgressSystem.DailyBonusesCount);

        try
        {
            Vector3 pointerPos = _pointer.position;
            // Day n points at transform n - 1; a day beyond the array throws, the error is logged
            // and Show goes on to the labels.
            pointerPos.x = _daysTransforms[day - 1].position.x;
            _pointer.position = pointerPos;
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
        }

        try
        {
            for (int i = 0; i < _dayLabels.Length; i++)
            {
                _dayLabels[i].text = Localization.Get("Day") + " " + (i + 1);
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
        }
    }
}
