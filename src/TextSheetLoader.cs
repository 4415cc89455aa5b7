using UnityEngine;

/// <summary>
/// Holds the text sheet (Resources/Texts) and its per-id parameters (Resources/TextParams), and
/// answers texts and fonts in the current language, "EN" (stored at start) until one is chosen.
/// </summary>
public class TextSheetLoader : MonoBehaviour {
	public static TextSheetLoader Instance;
	LanguageTexts[] texts = new LanguageTexts[0];
	LangTextsSubParameters[] textParams = new LangTextsSubParameters[0];
	FontsToLocs fonts;

	void Awake () {
		Instance = this;
		if (!PlayerPrefs.HasKey("CurrentLanguage")) PlayerPrefs.SetString("CurrentLanguage", "EN");
		fonts = GetComponent<FontsToLocs>();
		TextAsset sheet = Resources.Load("Texts", typeof(TextAsset)) as TextAsset;
		if (sheet != null) texts = GSFUJsonHelper.JsonArray<LanguageTexts>(sheet.text);
		TextAsset sheetParams = Resources.Load("TextParams", typeof(TextAsset)) as TextAsset;
		if (sheetParams != null) textParams = GSFUJsonHelper.JsonArray<LangTextsSubParameters>(sheetParams.text);
	}

	string CurrentLanguage () {
		return PlayerPrefs.GetString("CurrentLanguage", "EN");
	}

	public string GetString (string id) {
		for (int i = 0; i < texts.Length; i++) {
			if (texts[i]._id != id) continue;
			switch (CurrentLanguage()) {
			case "RU": return texts[i]._ru;
			case "DE": return texts[i]._de;
			case "SP": return texts[i]._sp;
			case "JP": return texts[i]._jp;
			case "CN": return texts[i]._cn;
			case "KO": return texts[i]._ko;
			default: return texts[i]._en;
			}
		}
		return string.Empty;
	}

	public Font GetFontFromLang (string lang, FontLang type) {
		if (fonts == null) return null;
		foreach (FontsToLocs.LocFonts langFonts in fonts.Fonts) {
			if (langFonts._langId != lang) continue;
			foreach (FontsToLocs.LocFont font in langFonts._fonts) {
				if (font._type == type) return font._thisFont;
			}
		}
		return null;
	}

	public Font GetFont (FontLang type) {
		return GetFontFromLang(CurrentLanguage(), type);
	}

	public LangTextsSubParameters GetTextParams (string id) {
		for (int i = 0; i < textParams.Length; i++) {
			if (textParams[i]._id == id) return textParams[i];
		}
		return new LangTextsSubParameters();
	}

	/// <summary>
	/// Stores the language and re-sets every enabled label, the player's level label and the
	/// task and reward rows, whose descriptions are drawn once with their counts.
	/// </summary>
	public void SetDefaultLanguage (string lang) {
		PlayerPrefs.SetString("CurrentLanguage", lang);
		foreach (LocalTextLoc label in FindObjectsOfType<LocalTextLoc>()) {
			if (label.enabled) label.SetText();
		}
		if (PlayerLevelScript.Instance != null) PlayerLevelScript.Instance.ReSetLevelText();
		if (TasksPanel.Instance != null) TasksPanel.Instance.RefreshTaskarium();
	}
}
