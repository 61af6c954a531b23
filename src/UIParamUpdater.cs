/*
 * Keeps a UILabel on the same GameObject in step with the user's money or premium money. OnEnable
 * subscribes to that value's change event and writes the current value at once, and OnDisable
 * unsubscribes. Without a UILabel the component removes itself in Awake.
 */
using UnityEngine;

public class UIParamUpdater : MonoBehaviour
{
	public enum ParamType
	{
		Money,
		PremMoney
	}

	UILabel label;

	public ParamType Param;

	public string Format;

	protected void Awake() {
		label = GetComponent<UILabel>();
		if (label == null) {
			Destroy(this);
			return;
		}

	}
	
	protected void OnEnable() {
		Debug.Log("Init param: " + Param);
		switch (Param) {
		case ParamType.Money:
			User.Money.OnChange += OnMoneyChange;
			OnMoneyChange(User.Money.value);
			break;
		case ParamType.PremMoney:
			User.PremMoney.OnChange += OnMoneyChange;
			OnMoneyChange(User.PremMoney.value);
			break;
		}
	}
	
	protected void OnDisable() {
		switch (Param) {
		case ParamType.Money:
			User.Money.OnChange -= OnMoneyChange;
			break;
		case ParamType.PremMoney:
			User.PremMoney.OnChange -= OnMoneyChange;
			break;
		}
	}
	
	private void OnMoneyChange(int value) {
		if (string.IsNullOrEmpty (Format)) {
			label.text = value.ToShortNumberString ();
		} else {
			// The value is passed as format argument 0, as in "{0}".
			label.text = string.Format (Format, value);
		}
		Debug.Log ("Set value: " + value);
	}
}
