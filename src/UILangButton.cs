/*
 * Exposes the configured system language as its enum name, e.g. "English".
 */
using UnityEngine;

public class UILangButton : MonoBehaviour
{
	[SerializeField]
	private SystemLanguage _language;
	public string Language {
		get {
			return _language.ToString();
		}
	}
}
