/*
 * Turns a press on this UI element into a direction switch for the character, ignored while the
 * character is dead or before the game starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerSwitch : MonoBehaviour, IPointerDownHandler
{
    private CharController character;
    public GameManager gameManager;

    private void Awake()
    {
        character = FindObjectOfType<CharController>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!character.isDead && gameManager.gameStarted)
        {
            character.Switch();
        }
    }
}
