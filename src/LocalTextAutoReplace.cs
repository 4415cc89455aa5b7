/*
 * Replaces every '#' in the given string with the inspector-set replaceWith value.
 */
using UnityEngine;

public class LocalTextAutoReplace : MonoBehaviour {

    public string replaceWith;

    public string SendReplacedString (string _text)
    {
        return _text.Replace("#", replaceWith);
    }
}
