/*
 * Runs the shop, whose three pages (money, premium money, conversion) share one set of item
 * widgets. Each page writes its data into those widgets, chooses which rewarded-ads button is
 * visible and, for the two currency pages, steps through a sequence of tutorial tooltips. A
 * completed rewarded video pays out according to the last currency page shown.
 */
using UnityEngine;
using System;

public class ShopScreen : BaseScreen {
    public const int AdsAwardMoney = 20;
    public const int AdsAwardPremMoney = 1;

    public GameObject AdsCallanexButton;
    public GameObject AdsGoldButton;

    /// <summary>
    /// Set to 1 or 2 by the currency pages; the convert page leaves it unchanged.
    /// </summary>
    private int _currentPage;
    private bool _isDragging;

    /// <summary>
    /// Marks that the currency tutorial tooltip was shown during this visit; Show resets it.
    /// </summary>
    private bool _chooseCurrencyBonusOpened;

    public UIShopItem[] Items;

    /// <summary>
    /// Entries with a key take their price text from Billing.Prices; convert entries have no key
    /// and use their own price field.
    /// </summary>
    private ShopItemData[] MoneyData = new ShopItemData[] {
        new ShopItemData {
            value = 1000,
            key = "com.callanex.game.boostmind.money.1000",
            type = ShopItemType.money
        },
        new ShopItemData {
            value = 5000,
            key = "com.callanex.game.boostmind.money.5000",
            type = ShopItemType.money
        },
        new ShopItemData {
            value = 25000,
            key = "com.callanex.game.boostmind.money.25000",
            type = ShopItemType.money
        }
    };

    private ShopItemData[] PremMoneyData = new ShopItemData[] {
        new ShopItemData {
            value = 50,
            key = "com.callanex.game.boostmind.prem.50",
            type = ShopItemType.prem
        },
        new ShopItemData {
            value = 250,
            key = "com.callanex.game.boostmind.prem.250",
            type = ShopItemType.prem
        },
        new ShopItemData {
            value = 2550,
            key = "com.callanex.game.boostmind.prem.2550",
            type = ShopItemType.prem
        }
    };

    private ShopItemData[] ConvertData = new ShopItemData[] {
        new ShopItemData {
            value = 500,
            price = 25,
            type = ShopItemType.convert
        },
        new ShopItemData {
            value = 5000,
            price = 250,
            type = ShopItemType.convert
        },
        new ShopItemData {
            value = 20000,
            price = 1000,
            type = ShopItemType.convert
        }
    };

    public override void Show() {
        base.Show();
        _chooseCurrencyBonusOpened = false;
    }

    #region UI

    public void ShowMoneyPage() {
        _currentPage = 1;
        ShowPage(MoneyData);
        AdsCallanexButton.SetActive(true);
        AdsGoldButton.SetActive(false);
        TryShowTutorial(18);
    }

    public void ShowPremPage() {
        _currentPage = 2;
        ShowPage(PremMoneyData);
        AdsCallanexButton.SetActive(false);
        AdsGoldButton.SetActive(true);
        TryShowTutorial(-304);
    }

    public void ShowConvertPage() {
        ShowPage(ConvertData);
        AdsCallanexButton.SetActive(false);
        AdsGoldButton.SetActive(false);
    }

    #endregion

    /// <summary>
    /// The screen is shown first if needed, so the pages work when opened from elsewhere. Items
    /// must not outnumber data entries, which is three for each page.
    /// </summary>
    private void ShowPage(ShopItemData[] data) {
        if (UI.CurrentScreen != this) {
            UI.ShowScreen(this);
        }

        for (int i = 0; i < Items.Length; i++) {

            // A key found in Billing.Prices supplies the price text. Otherwise price 0 shows "---"
            // and any other price shows "[G] " plus the number, e.g. the first convert entry shows
            // "[G] 25". A money entry whose key is missing from Billing.Prices shows "---".
            if (!String.IsNullOrEmpty(data[i].key) && Billing.Prices.ContainsKey(data[i].key))
                Items[i].Price.text = Billing.Prices[data[i].key];
            else
                Items[i].Price.text = data[i].price == 0 ? "---" : "[G] " + data[i].price;

            // Premium entries use the "[G] " prefix and all others "[D] ", so convert items show
            // values such as "[D] 500".
            Items[i].Value.text = data[i].type == ShopItemType.prem ? "[G] " + data[i].value : "[D] " + data[i].value;

            Items[i].Data = data[i];
        }
    }

    /// <summary>
    /// On the first currency page of a visit, the change-currency tooltip opens if that tutorial is
    /// incomplete, and the flag is set. A later page in the same visit marks that tutorial complete
    /// and opens the larger-amount tooltip if CompleteTutorial returns true. Otherwise the
    /// gold-coins tooltip is tried. The argument is passed through as the third Open argument, and
    /// each page passes its own value.
    /// </summary>
    private void TryShowTutorial(float cornerPosition) {
        if (_chooseCurrencyBonusOpened) {
            if (!TutorialSystem.IsCompleteTutorial(GameTutorial.ChangeTheTypeOfCurrency)) {
                TutorialSystem.CompleteTutorial(GameTutorial.ChangeTheTypeOfCurrency);
            }
            if (TutorialSystem.CompleteTutorial(GameTutorial.TheLargerTheAmountOfCurrency)) {
                TutorialTooltipWindow.Open(GameTutorial.TheLargerTheAmountOfCurrency, -84, -178, TutorialTooltipWindow.CornerDirection.Bottom);
                return;
            }
        }

        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.ChangeTheTypeOfCurrency)) {
            TutorialTooltipWindow.Open(GameTutorial.ChangeTheTypeOfCurrency, 264, cornerPosition, TutorialTooltipWindow.CornerDirection.Top);
            _chooseCurrencyBonusOpened = true;
            return;
        }

        if (TutorialSystem.CompleteTutorial(GameTutorial.YouCanChangeGoldCoins)) {
            TutorialTooltipWindow.Open(GameTutorial.YouCanChangeGoldCoins, 264, 304, TutorialTooltipWindow.CornerDirection.Top);
        }
    }

    #region reward ads

    public void OnRewardAds() {
        Engine.ShowVideoAds(OnAdsComplete);
    }

    /// <summary>
    /// Page 1 (money) adds 20 to Money. Any other value, including 0 before a currency page has
    /// been opened, adds 1 to PremMoney.
    /// </summary>
    public void OnAdsComplete() {
        if (_currentPage == 1)
            User.Money.value += AdsAwardMoney;
        else
            User.PremMoney.value += AdsAwardPremMoney;
    }

    #endregion
}

public class ShopItemData {
    public int price;
    public int value;
    public string key;
    public ShopItemType type;
}
