/*
 * Icon button for one character body part: SetBody swaps the part shown under _iconRoot, and the
 * access checks build a key from a gender prefix, the body type and the part name, such as m_ +
 * Type + _head_02.
 */
using UnityEngine;

public class CharacterBodyButton : MonoBehaviour
{
	public string BodyName;
	public Game.Characters.BodyType Type;

	[SerializeField]
	private GameObject _iconRoot;
	private Game.Characters.BodyPart _body;

	public void SetBody(Game.Characters.BodyType type, bool man, string bodyName)
	{
		Type = type;
		BodyName = bodyName;
		if (_body != null)
			Destroy(_body.gameObject);
		_body = Game.Characters.BodyData.AttachBody(_iconRoot, type, man);
		_body.Set(bodyName, man);
	}

	public bool IsAccess()
	{
		// These two names pass without any stored access check.
		if ( BodyName == "head_01" || BodyName == "body_01")
			return true;

		return Game.Characters.UserCharacter.IsAccess((Game.Characters.UserCharacter.IsMan ? "m_" : "w_") + Type + "_" + BodyName);
	}

	public void GrantAccess()
	{
		Game.Characters.UserCharacter.GrantAccess((Game.Characters.UserCharacter.IsMan ? "m_" : "w_") + Type + "_" + BodyName);
	}

}
