/*
 * Shows the user's character as a head, full body or bust under this object and refreshes it on
 * every enable. If the user's gender has changed since the last view, the existing models are
 * destroyed so they can be rebuilt for the new gender. The head view then applies the user's head.
 * The other views load the user character and play either the stay animation or the current
 * emotion. While the object exists, emotion changes reported by UserCharacter replay the animation
 * on the body.
 */
using UnityEngine;
using Game.Characters;

public class CharacterViewer : MonoBehaviour
{
	public enum ViewType
	{
		Body,
		Head,
		Bust
	}

	public bool SetStay = false;
	public bool FixLayer = false;
	public ViewType Type;

	private CharacterBody _body;
	private BodyPart _head;

	private bool _isMan;

	public void OnEnable()
	{
		if(UserCharacter.IsMan != _isMan)
		{
			_isMan = UserCharacter.IsMan;
			if(_head!=null)
			{
				Destroy(_head.gameObject);
				_head = null;
			}
			if(_body!=null)
			{
				Destroy(_body.gameObject);
				_body = null;
			}
		}
		
		if (Type == ViewType.Head)
		{
			if (_head == null)
				_head = Game.Characters.BodyData.AttachBody(gameObject, BodyType.Head, _isMan);
			_head.Set(UserCharacter.Head, _isMan);
		}
		else
		{
			if (_body == null)
			{
				if(Type == ViewType.Body)
				{
					_body = Game.Characters.BodyData.AttachCharacter(gameObject, _isMan);
				}
				else
				{
					_body = Game.Characters.BodyData.AttachBust(gameObject, _isMan);
				}
			}
			_body.LoadUserCharacter();
			if (SetStay)
				_body.PlayAnimation(CharacterAnimation.Stay);
			else
				_body.PlayAnimation(UserCharacter.Emotion);
			_body.SetActive(true);
			if (FixLayer)
				ATools.ChangeChildLayer(_body.transform, gameObject.layer);
		}
	}

	public void Start()
	{
		UserCharacter.OnChangeEmotion += UserCharacter_OnChangeEmotion;
	}

	public void OnDestroy()
	{
		UserCharacter.OnChangeEmotion -= UserCharacter_OnChangeEmotion;
	}

	void UserCharacter_OnChangeEmotion ()
	{
		if (_body != null)
			_body.PlayAnimation(UserCharacter.Emotion);
	}
}
