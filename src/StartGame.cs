/*
 * Starts play from the menu on a pointer press by hiding the menu and its text and showing the
 * borders.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StartGame : MonoBehaviour, IPointerDownHandler
{
    public GameObject menu;
    public GameObject borders;
    public GameObject text;
    public void OnPointerDown(PointerEventData eventData)
    {
        startG();
    }
    public void startG() {
        text.SetActive(false);
        menu.SetActive(false);
        borders.SetActive(true);
    }
}
