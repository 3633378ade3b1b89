/*
 * Shows the help panel on a pointer press, and BackBtn hides it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Instruction : MonoBehaviour, IPointerDownHandler
{
    public GameObject helpPanel;
    public void OnPointerDown(PointerEventData eventData)
    {
        helpPanel.SetActive(true);
    }
}
