/*
 * One chest item: its name, its prefab and its effect length in seconds.
 */
using UnityEngine;

[System.Serializable]
public class Items
{
    public string itemName;

    public GameObject itemPrefab;

    public int effectSeconds;
}
