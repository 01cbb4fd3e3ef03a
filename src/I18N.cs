/*
 * Fills the attached Text in Awake with the translation for key, or for the GameObject's name when
 * key is empty. A missing translation shows a placeholder naming what was looked up and logs an
 * error.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class I18N : MonoBehaviour
{
	public string key;

	public bool withNewLines;

	/// <summary>
	/// Runs in Awake, so I18NDictionary.InitXML must already have run or Get fails on the null
	/// dictionary.
	/// </summary>
	private void Awake()
	{
		string text;
		if (string.IsNullOrEmpty(key))
		{
			text = I18NDictionary.Get(base.gameObject.name, withNewLines);
		}
		else
		{
			text = I18NDictionary.Get(key, withNewLines);
		}
		Text textComponent = GetComponent<Text>();
		if (textComponent == null)
		{
			Debug.LogError("Error " + base.gameObject.name + " have not got a component of text");
			return;
		}
		if (text != null)
		{
			textComponent.text = text;
			return;
		}
		if (string.IsNullOrEmpty(key))
		{
			textComponent.text = "TranslationName: " + base.gameObject.name;
			Debug.LogError("Can't obtain Name translation: " + base.gameObject.name);
			return;
		}
		textComponent.text = "TranslationKey: " + key;
		Debug.LogError("Can't obtain Key translation: " + key);
	}
}
