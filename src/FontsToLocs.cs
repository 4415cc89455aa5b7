/*
 * Holds inspector-set font tables: for each language id, a list pairing a font role with the font
 * to use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FontsToLocs : MonoBehaviour
{
    [Serializable]
    public class LocFont
    {
        public FontLang _type;
        public Font _thisFont;
    }

    [Serializable]
    public class LocFonts
    {
        public string _langId;
        public LocFont[] _fonts;
    }

    public List<LocFonts> Fonts = new List<LocFonts>();
}
