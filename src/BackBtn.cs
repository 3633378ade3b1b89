/*
 * Hides the help panel when this object receives a pointer press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BackBtn : MonoBehaviour, IPointerDownHandler
{
    public GameObject helpPanel;
    public void OnPointerDown(PointerEventData eventData)
    {
        helpPanel.SetActive(false);
    }
}
