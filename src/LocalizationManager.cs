/*
 * Loads localized phrases from an XML resource into a static key-to-text table, and picks a
 * TextMeshPro font for the active language. The static constructor forces the instance getter,
 * which creates a persistent GameObject, loads the saved or system language and then loads four
 * fonts. GetText and HasKey read the table, and TranslateAllObjects copies entries into
 * TextMeshPro objects whose GameObject name is a key.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using TMPro;

public class LocalizationManager : MonoBehaviour
{
	private static LocalizationManager instance;
	/// <summary>
	/// Phrase name to text; null until a language file has been read.
	/// </summary>
	private static Hashtable hashTable;
	public static string currentLanguage;
	private static TMP_FontAsset[] fonts;
	private static LangType langType;

	static LocalizationManager() {
		currentLanguage = string.Empty;
        GetInstance();
    }

    public static LocalizationManager Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject("Localization manager ");
                // instance is assigned before LoadLanguageAuto runs, so the GetInstance call
                // inside LoadLanguage returns it instead of creating a second object. fonts are
                // filled only after the language load.
                instance = go.AddComponent(typeof(LocalizationManager)) as LocalizationManager;
                DontDestroyOnLoad(go);
				LoadLanguageAuto();
				// Order must match the LangType values, because GetCurrentFont indexes this array
				// with (int)langType.
				fonts = new TMP_FontAsset[4] {Resources.Load("TREBUCIT SDF") as TMP_FontAsset, Resources.Load("China") as TMP_FontAsset, Resources.Load("Japan") as TMP_FontAsset, Resources.Load("Korea") as TMP_FontAsset};
			}
            return instance;
        }
    }

    public static LocalizationManager GetInstance() {
        return Instance;
    }

    public static void LoadLanguageAuto()
	{
		// "Auto", the default, uses the device language, with ChineseSimplified mapped to "Chinese
		// Simplified" to match the name LoadLanguage checks. A failed load falls back to English,
		// which also resets langType to normal.
		currentLanguage = PlayerPrefs.GetString("LANGUAGE", "Auto");
		if (currentLanguage == "Auto")
		{
			//choose auto lang
			currentLanguage = Application.systemLanguage == SystemLanguage.ChineseSimplified ? "Chinese Simplified" : Application.systemLanguage.ToString();
			Debug.Log("Auto select language : " + currentLanguage);
		}
		else
		{
			Debug.Log("Select language : " + currentLanguage);
		}
		
		if (!LoadLanguage("languages", currentLanguage))
			LoadLanguage("languages", "English");

    }

    public static void LoadLang(string lang)
	{
		PlayerPrefs.SetString("LANGUAGE", lang);
		PlayerPrefs.Save();
		LoadLanguageAuto();
    }

	public static bool LoadLanguage(string fileName, string language)
	{
		langType = LangType.normal;
		if (language == "Korean")
			langType = LangType.korean;
		if (language == "Japanese")
			langType = LangType.japan;
		if (language == "Chinese Simplified")
			langType = LangType.china;
		GetInstance();
		// uri is only logged; the phrases come from the Resources TextAsset named fileName.
		string uri = Application.streamingAssetsPath + "/" + fileName + ".xml";
		Debug.Log("Lang path : " + uri);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		string data = string.Empty;
		string xmlFilePath = string.Empty;
       
		xmlFilePath = fileName;
		
		TextAsset xml = (TextAsset)Resources.Load(xmlFilePath, typeof(TextAsset));
		if (xml == null) {
       	    Debug.Log(xmlFilePath  + " file not found.");      
            return false;
      	}
		data = xml.text;
       
		 byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
		 System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes);
		 stream.Flush();
		 stream.Position = 0;
		 xmlDoc.Load(stream);			

        // The table is replaced before a match is found, so a language missing from the file
        // leaves it empty until the English fallback fills it.
        hashTable = new Hashtable();
		
		foreach (XmlNode node in xmlDoc.SelectNodes("texts/language"))
		{
			// Prefix match: the first language node whose name starts with the requested name is
			// used. A duplicate phrase name makes Hashtable.Add throw.
			if (node.Attributes["name"].Value.StartsWith(language))
			{
				foreach (XmlNode facNode in node.ChildNodes)
				{
					if (facNode.Name == "phrase")
						hashTable.Add(facNode.Attributes["name"].Value, facNode.Attributes["text"].Value);
				}
				instance.name = language;
				Debug.Log("Language loaded OK. ");
				return true;
			}
        }
		return false;
    }

	public static bool HasKey(string key)
	{
		if (string.IsNullOrEmpty(key))
			return false;
		if (hashTable == null)
            return false;
		if (hashTable.ContainsKey(key))
            return true;
        return false;
    }

	/// <summary>
	/// A missing key or an unloaded table returns the key itself, so untranslated labels show their
	/// key; a null or empty key gives an empty string.
	/// </summary>
	public static string GetText(string key)
	{
		if (string.IsNullOrEmpty(key))
			return string.Empty;
		if (hashTable == null)
            return key;
        if (hashTable.ContainsKey(key))
            return (string)hashTable[key];
        return key;
    }

	/// <summary>
	/// Adds or overwrites an entry; does nothing before any language has loaded.
	/// </summary>
	public static void SetText(string key, string a_value)
	{
		if (hashTable == null)
            return;
        if (hashTable.ContainsKey(key))
            hashTable[key] = a_value;
		else
			hashTable.Add(key, a_value);
    }

	public static TMP_FontAsset GetCurrentFont()
	{
		return fonts[(int)langType];
	}

	public static TMP_FontAsset GetNormalFont()
	{
		return fonts[(int)LangType.normal];
	}

	public static void TranslateAllObjects()
	{
		TMP_FontAsset currFont = fonts[(int)langType];
		// Only objects whose GameObject name is a phrase key get the current font and text;
		// SongRow rows then refresh their own texts.
		foreach (TextMeshPro tmPro in FindObjectsOfType<TextMeshPro>())
		{
			if (HasKey(tmPro.name))
			{
				tmPro.font = currFont;
				tmPro.text = GetText(tmPro.name);
			}
		}
		
		foreach (SongRow row in FindObjectsOfType<SongRow>())
		{
			row.UpdateLevelStrict();
		}
	}

	/// <summary>
	/// Same as the scene-wide version but limited to TextMeshPro components under parent, and
	/// without the SongRow refresh.
	/// </summary>
	public static void TranslateAllObjects(Transform parent)
	{
		TMP_FontAsset currFont = fonts[(int)langType];
		foreach (TextMeshPro tmPro in parent.GetComponentsInChildren<TextMeshPro>())
		{
			if (HasKey(tmPro.name))
			{
				tmPro.font = currFont;
				tmPro.text = GetText(tmPro.name);
			}
		}
	}

}
