/*
 * Serializable value holding a LangId key and one string per suffixed field.
 */
using UnityEngine;

[System.Serializable]
public struct LanguageTexts
{
	public string LangId;
	public string _id;
	public string _en;
	public string _ru;
	public string _de;
	public string _sp;
	public string _jp;
	public string _cn;
	public string _ko;
}
