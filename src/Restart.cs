/*
 * Reloads SampleScene on a pointer press and unfreezes time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        restart();
    }
    public void restart()
    {
        SceneManager.LoadScene("SampleScene");
       // Time scale persists across scene loads, so the freeze set on a loss is undone here.
       Time.timeScale = 1;
    }
}
