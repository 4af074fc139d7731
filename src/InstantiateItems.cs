/*
 * Creates one object per Chest item at a chosen place and remembers each one's position for
 * resetPositions. UseItem finds an item by name, starts a countdown of whole seconds, and starts
 * the road's widening coroutine at the same time. When the countdown ends, the current effect is
 * cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InstantiateItems : MonoBehaviour
{
    public List<GameObject> instantiatedItems = new List<GameObject>();

    public Items currentEffect;
    public float currCountdownValue;

    [Header("Where the items are laid out")]
    public Transform lobbyPlace;
    public Transform chestPlace;
    public Transform tutorialPlace;

    private readonly Dictionary<GameObject, Vector3> startPositions = new Dictionary<GameObject, Vector3>();

    /// <summary>
    /// One object per Chest item, named as the item, laid out in the lobby, the chest or the tutorial.
    /// </summary>
    public void CreateItems(bool lobby, bool chest, bool tutorial)
    {
        // Lobby wins over chest, and chest wins over tutorial; with all three false, items go to
        // the tutorial place.
        Transform place = lobby ? lobbyPlace : chest ? chestPlace : tutorialPlace;
        List<Items> itemList = FindObjectOfType<Chest>().itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Item i sits 150 * i to the right of the place. With the chest at (0, 300, 0), the
            // second item lands at (150, 300, 0).
            GameObject item = Instantiate(itemList[i].itemPrefab, place.position + new Vector3(150f * i, 0f, 0f), Quaternion.Euler(0, 0, 0));
            item.name = itemList[i].itemName;
            instantiatedItems.Add(item);
            // Positions are keyed by object, and each call adds new objects to the list rather
            // than replacing the old ones.
            startPositions[item] = item.transform.position;
        }
    }

    public void resetPositions()
    {
        foreach (GameObject item in instantiatedItems)
        {
            item.transform.position = startPositions[item];
        }
    }

    /// <summary>
    /// Starts the item's effect: the road widens while its countdown runs.
    /// </summary>
    public void UseItem(string itemName)
    {
        // Find gives null when no item has that name, and the next line then throws.
        currentEffect = FindObjectOfType<Chest>().itemList.Find(item => item.itemName == itemName);
        currCountdownValue = currentEffect.effectSeconds;
        StartCoroutine(Countdown());
        StartCoroutine(FindObjectOfType<Road>().InstantiateBiggerWay());
    }

    private IEnumerator Countdown()
    {
        // Five effect seconds means five one-second waits, counting 5 down to 0 before the effect
        // is cleared.
        while (currCountdownValue > 0)
        {
            yield return new WaitForSeconds(1);
            currCountdownValue--;
        }
        currentEffect = null;
    }
}
