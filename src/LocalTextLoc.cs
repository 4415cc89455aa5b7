/*
 * Fills a UI Text from TextSheetLoader by string id, optionally passing it through
 * LocalTextAutoReplace. It then applies the font for fontType and the per-id size, spacing and
 * max-size parameters. SetText runs on Awake, OnEnable and Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class LangTextsSubParameters
{
	public string _id;
	public string fontstyle;
	public float fontsize;
	public float linespacing;
	public float maxsize;
	public string color;
	public string bestfit;
}

public class LocalTextLoc : MonoBehaviour
{
	public string _thisID;
	/// <summary>
	/// Assigned only in Start, so the SetText calls from Awake and the first OnEnable run without
	/// '#' substitution.
	/// </summary>
	LocalTextAutoReplace autoReplace;
	[SerializeField]
    FontLang fontType;

	public string CurrentText;

	[SerializeField]
	LangTextsSubParameters parameters = new LangTextsSubParameters ();

	void Awake()
	{
        SetText();
	}

	void Start()
	{
		autoReplace = GetComponent<LocalTextAutoReplace> ();

        SetText();
	}

    void OnEnable()
    {
        SetText();
    }

	public void SetText()
    {
		CurrentText = TextSheetLoader.Instance.GetString(_thisID);

		if (autoReplace != null) {
			CurrentText = autoReplace.SendReplacedString (CurrentText);
		}

		Font font = TextSheetLoader.Instance.GetFont(fontType);

        parameters = TextSheetLoader.Instance.GetTextParams(_thisID);

        // An empty lookup overwrites the label only when it is already empty, which keeps any text
        // set in the editor.
        if (CurrentText != string.Empty || GetComponent<Text>().text == string.Empty)
        {
			GetComponent<Text>().text = string.Empty + CurrentText;
        }
            
        GetComponent<Text>().resizeTextForBestFit = true;
        
		if (font != null) {
			GetComponent<Text>().font = font;
		}

        if (parameters.bestfit != string.Empty)
        {
        }

        if (parameters.color != string.Empty)
        {
        }

        // Numeric parameters at or below 0.001 count as unset; a fontsize of 24.7 becomes 24 by
        // truncation.
        if (parameters.fontsize > 0.001f)
        {
            GetComponent<Text>().fontSize = (int)parameters.fontsize;
        }

        if (parameters.fontstyle != string.Empty)
        {
        }

        if (parameters.linespacing > 0.001f)
        {
            GetComponent<Text>().lineSpacing = parameters.linespacing;
        }

        if (parameters.maxsize > 0.001f)
        {
            GetComponent<Text>().resizeTextMaxSize = (int)parameters.maxsize;
        }
    }
}
