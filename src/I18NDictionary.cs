/*
 * Loads translations from XML text assets under Resources/XMLTranslations into one static
 * dictionary and serves them by key. The chosen language is loaded first and English after it.
 * Earlier entries are never overwritten, so English only supplies keys the chosen language lacks.
 * InitXML must run before Get, since the dictionary is null until then.
 */
using SimpleJSON;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class I18NDictionary
{
	private static Dictionary<string, string> dicTranslator;

	private static string DEFAULT_LANGUAGE = "English";

	/// <summary>
	/// Returns the stored "Language" preference. When it is empty, as PlayerPrefs returns for a
	/// missing key, it stores and returns the system language's enum name, such as "Spanish".
	/// </summary>
	private static string GetSysLanguaje()
	{
		if (PlayerPrefs.GetString("Language") == string.Empty)
		{
			PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
			return Application.systemLanguage.ToString();
		}
		return PlayerPrefs.GetString("Language");
	}

	private static void FillDictionary(XmlDocument doc, Dictionary<string, string> dicToFill)
	{
		// Each direct child of the root element becomes one entry, mapping element name to inner
		// text; comment nodes are skipped and a repeated name keeps its first value.
		foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
		{
			if (!(childNode is XmlComment))
			{
				if (dicToFill.ContainsKey(childNode.Name))
				{
					continue;
				}
				dicToFill.Add(childNode.Name, childNode.InnerText);
			}
		}
	}

	private static void FillDictionary(JSONNode texts, Dictionary<string, string> dicToFill)
	{
		foreach (string key in texts.Keys)
		{
			dicToFill.Add(key, texts[key]);
		}
	}

	private static void LoadDictionary(string language)
	{
		TextAsset translations = Resources.Load("XMLTranslations/" + language) as TextAsset;
		if (translations == null)
		{
			// A missing asset for the language leaves the dictionary unchanged without any error.
			return;
		}
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external DTDs and entities are not fetched while parsing.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(translations.text);
		FillDictionary(xmlDocument, dicTranslator);
	}

	public static void InitXML()
	{
		// Replaces any earlier dictionary, so a later call reloads from scratch.
		dicTranslator = new Dictionary<string, string>();
		LoadDictionary(GetSysLanguaje());
		// English is skipped when it is already the chosen language, since a second load would add
		// nothing.
		if (!(GetSysLanguaje() == DEFAULT_LANGUAGE))
		{
			LoadDictionary(DEFAULT_LANGUAGE);
		}
	}

	public static string Get(string key, bool withNewLines = false)
	{
		if (dicTranslator.ContainsKey(key))
		{
			// Compares the raw preference, so only the exact stored value "Arabian" takes this
			// path.
			if (PlayerPrefs.GetString("Language") == "Arabian")
			{
				return FixGUITextCS.instance.ArreglaArabe((!withNewLines) ? dicTranslator[key] : dicTranslator[key].Replace("\\n", "\n"));
			}
			// withNewLines turns each two-character backslash-n into a real line break; a missing
			// key returns null.
			return (!withNewLines) ? dicTranslator[key] : dicTranslator[key].Replace("\\n", "\n");
		}
		return null;
	}

	public static string GetISOLanguage()
	{
		// Uses the device language, not the stored preference. Unknown and any unlisted language
		// fall back to EN, and the result is lower-cased, so Spanish gives "es".
		string text = "EN";
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Afrikaans:
			text = "AF";
			break;
		case SystemLanguage.Arabic:
			text = "AR";
			break;
		case SystemLanguage.Basque:
			text = "EU";
			break;
		case SystemLanguage.Belarusian:
			text = "BE";
			break;
		case SystemLanguage.Bulgarian:
			text = "BG";
			break;
		case SystemLanguage.Catalan:
			text = "CA";
			break;
		case SystemLanguage.Chinese:
			text = "ZH";
			break;
		case SystemLanguage.Czech:
			text = "CS";
			break;
		case SystemLanguage.Danish:
			text = "DA";
			break;
		case SystemLanguage.Dutch:
			text = "NL";
			break;
		case SystemLanguage.English:
			text = "EN";
			break;
		case SystemLanguage.Estonian:
			text = "ET";
			break;
		case SystemLanguage.Faroese:
			text = "FO";
			break;
		case SystemLanguage.Finnish:
			text = "FI";
			break;
		case SystemLanguage.French:
			text = "FR";
			break;
		case SystemLanguage.German:
			text = "DE";
			break;
		case SystemLanguage.Greek:
			text = "EL";
			break;
		case SystemLanguage.Hebrew:
			text = "IW";
			break;
		case SystemLanguage.Hungarian:
			text = "HU";
			break;
		case SystemLanguage.Icelandic:
			text = "IS";
			break;
		case SystemLanguage.Indonesian:
			text = "IN";
			break;
		case SystemLanguage.Italian:
			text = "IT";
			break;
		case SystemLanguage.Japanese:
			text = "JA";
			break;
		case SystemLanguage.Korean:
			text = "KO";
			break;
		case SystemLanguage.Latvian:
			text = "LV";
			break;
		case SystemLanguage.Lithuanian:
			text = "LT";
			break;
		case SystemLanguage.Norwegian:
			text = "NO";
			break;
		case SystemLanguage.Polish:
			text = "PL";
			break;
		case SystemLanguage.Portuguese:
			text = "PT";
			break;
		case SystemLanguage.Romanian:
			text = "RO";
			break;
		case SystemLanguage.Russian:
			text = "RU";
			break;
		case SystemLanguage.SerboCroatian:
			text = "SH";
			break;
		case SystemLanguage.Slovak:
			text = "SK";
			break;
		case SystemLanguage.Slovenian:
			text = "SL";
			break;
		case SystemLanguage.Spanish:
			text = "ES";
			break;
		case SystemLanguage.Swedish:
			text = "SV";
			break;
		case SystemLanguage.Thai:
			text = "TH";
			break;
		case SystemLanguage.Turkish:
			text = "TR";
			break;
		case SystemLanguage.Ukrainian:
			text = "UK";
			break;
		case SystemLanguage.Unknown:
			text = "EN";
			break;
		case SystemLanguage.Vietnamese:
			text = "VI";
			break;
		}
		return text.ToLower();
	}
}
