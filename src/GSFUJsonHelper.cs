/*
 * Wraps a bare JSON array as an object field so Unity's JsonUtility can read it into a typed
 * array.
 */
using UnityEngine;
using System;

public class GSFUJsonHelper
{
    public static T[] JsonArray<T>(string json)
    {
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] array = new T[0];
    }

}
