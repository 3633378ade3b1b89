/*
 * Quits the application when this object receives a pointer press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitBtn : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Application.Quit();
    }
}
