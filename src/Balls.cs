/*
 * Inspector-editable shop record that pairs a ball's prefab, ID and price with its buy button.
 */
using UnityEngine;

[System.Serializable]
public class Balls
{
    public string ballName;

    public GameObject ballPrefab;

    public int ballID;

    public int ballPrice;

    public GameObject ballBuyButton;

}
