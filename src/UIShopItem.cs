/*
 * Handles a click on a shop entry. Money and premium packs go through billing and are credited in
 * OnPurchased. Other items open a window that trades premium money for money, and OnConvert checks
 * the balance again when it runs as the confirm callback.
 */
using UnityEngine;
using Game.Characters;

using System;

public class UIShopItem : MonoBehaviour {

	public UILabel Price;
	public UILabel Value;
	public ShopItemData Data;

	private void OnClick() {
		if (Data.type == ShopItemType.money || Data.type == ShopItemType.prem) {
			Debug.Log("Buy: " + Data.key);
			Billing.Buy(OnPurchased, Data.key);
		} else {
			if (User.PremMoney.value >= Data.price) {
				ConvertMoneyWindow.Open(Data.price + "[G]", Data.value + "[D]", OnConvert);
			}
		}
	}

	private void OnConvert() {
		if (User.PremMoney.value >= Data.price) {
			User.PremMoney.value -= Data.price;
			User.Money.value += Data.value;
		}
	}

	// Покупку подтвердили
	private void OnPurchased() {

		if (Data.type == ShopItemType.money) {
			User.Money.value += Data.value; 
		}
		if (Data.type == ShopItemType.prem) {
			User.PremMoney.value += Data.value;
		}

		UserCharacter.Emotion = CharacterAnimation.Exultancy;
		UserCharacter.EmotionBoostDate.value = DateTime.Now.AddHours(1);
	}
}
