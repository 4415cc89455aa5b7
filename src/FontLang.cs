/*
 * Lists three font categories, main, tutorial and popup, as an enumeration.
 */
using UnityEngine;

public enum FontLang {
    main,
    tutorial,
    popup
}
