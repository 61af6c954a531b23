/*
 * Plays the chosen sound group when OnClick is invoked, as long as the trigger is OnClick, the
 * only trigger defined.
 */
using UnityEngine;
using MasterAudio = DarkTonic.MasterAudio.MasterAudio;

public class UISoundEvent : MonoBehaviour
{
	public enum EventTrigger
	{
		OnClick
	}

	[SerializeField]
	private EventTrigger _eventTrigger;

	[SerializeField, DarkTonic.MasterAudio.SoundGroup]
	private string _soundType = "[None]";

	public void OnClick() {
		if (_eventTrigger == EventTrigger.OnClick) {
			MasterAudio.PlaySound(_soundType);
		}
	}
}
