/*
 * Holds the item list that InstantiateItems reads through FindObjectOfType.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour
{
    public List<Items> itemList = new List<Items>();
}
