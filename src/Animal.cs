/*
 * Serializable per-animal record holding a name, owned count and exchange cost.
 */
using UnityEngine;

[System.Serializable]
public class Animal
{
    public string name;
    public int count;
    public int exchangeCost;
}
