/*
 * Drives the chest and item tutorials through the Animator on this object. startChestTutorial
 * fires its triggers and records that it was shown. startItemTutorial shows tutorial children by
 * index and creates items. onExitTutorialBtn records the item tutorial, destroys objects named
 * after each Chest item, recreates items and hides the tutorial object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public bool tutorialIsActive;

    public void startChestTutorial()
    {
        gameObject.GetComponent<Animator>().SetTrigger("TutorialOpenChest");
        gameObject.GetComponent<Animator>().SetTrigger("fingerOnChest");
        PlayerPrefs.SetInt("TutorialOpenChest", 1);
    }
    public void startItemTutorial()
    {
        tutorialIsActive = true;
        InstantiateItems items = FindObjectOfType<InstantiateItems>();
        gameObject.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(3).gameObject.SetActive(true);
        items.CreateItems(false, false, true);
        gameObject.GetComponent<Animator>().SetTrigger("TutorialOpenChest");
        gameObject.GetComponent<Animator>().SetTrigger("fingerOnItem");
        gameObject.transform.GetChild(1).GetComponent<Text>().text = "In chests you can find Items, Crystals or Special Balls!";
    }
    public void onExitTutorialBtn()
    {
        PlayerPrefs.SetInt("TutorialItemInfo", 1);
        //destroy Items
        foreach (Items item in FindObjectOfType<Chest>().itemList)
        {
            // Each item object is located by its itemName through GameObject.Find, then destroyed
            // and removed from instantiatedItems.
            GameObject itemObject = GameObject.Find(item.itemName);
            Destroy(itemObject);
            FindObjectOfType<InstantiateItems>().instantiatedItems.Remove(itemObject);
        }
        FindObjectOfType<InstantiateItems>().CreateItems(true, false, false);
        FindObjectOfType<GameManager>().tutorialGameObject.SetActive(false);
    }
}
