using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Moves the head one unit per 0.2 s step, grows the tail after eating, and tracks scores.
/// </summary>
public class SnakeController : MonoBehaviour
{
    /// <summary>
    /// Only one detector is active at a time, the one facing the current direction.
    /// </summary>
    public GameObject Rdet,
            Ldet,
            Udet,
            Ddet,
            ActDet;

    public Food generator;
    public GameObject lose;

    public TextMeshProUGUI sctext,
                            bestsctext,
                            sc,
                            bestsc;
    //You can see score counting by TextMeshPro (it shows current and best score, stays in SampleScene)
    public int Score;
    // Внутренняя реализация движения змейки
    // Приращения координат на каждом этапе движения
    // Если нажата клавиша вправо, то приращение по X равно 1
    public string lastInput = "Right", nextInput = "Right";
    /// <summary>
    /// Used as the per-step offset; its length of 1 matches the food grid of whole numbers.
    /// </summary>
    private Vector2 dir = Vector2.right;
    // Сам хвост - лист Transform
    public List<Transform> tail = new List<Transform>();
    // Съели ли мы чего-нибудь
    public bool ate;

    public GameObject tailPrefab;

    private void Start()
    {
        bestsc.gameObject.SetActive(true);
        bestsctext.gameObject.SetActive(true);
        sc.gameObject.SetActive(true);
        sctext.gameObject.SetActive(true);
        generator.Generate();
        bestsc.SetText(PlayerPrefs.GetInt("BestScore").ToString());
        // Repeat our Move-method in some time, and the repeat it
        // period of time by a time
        // Initial wait time before first invocation - 0.2, period - 0.2
        InvokeRepeating("Move", 0.2f, 0.2f);
    }
    /// <summary>
    /// Checks keys in the order right, down, left, up, so the first held key wins when several are
    /// pressed.
    /// </summary>
    private void Update()
    {
        // Смена направления движения в зависимости от нажатой клавиши с проверкой невозможности совершения разворота на 180 от текущего направления
        if (Input.GetKey(KeyCode.RightArrow) && lastInput != "Left")
        {
            dir = Vector2.right;
            nextInput = "Right";
            // Swaps which detector is active so collisions are sensed ahead of the head.
            ActDet.SetActive(false);
            Rdet.SetActive(true);
            ActDet = Rdet;
        }
        else
        if (Input.GetKey(KeyCode.DownArrow) && lastInput != "Up")
        {
            dir = -Vector2.up;
            nextInput = "Down";
            ActDet.SetActive(false);
            Ddet.SetActive(true);
            ActDet = Ddet;
        }
        else
        if (Input.GetKey(KeyCode.LeftArrow) && lastInput != "Right")
        {
            dir = -Vector2.right;
            nextInput = "Left";
            ActDet.SetActive(false);
            Ldet.SetActive(true);
            ActDet = Ldet;
        }
        else
        if (Input.GetKey(KeyCode.UpArrow) && lastInput != "Down")
        {
            dir = Vector2.up;
            nextInput = "Up";
            ActDet.SetActive(false);
            Udet.SetActive(true);
            ActDet = Udet;
        }
    }
    /// <summary>
    /// Runs on the InvokeRepeating timer, not every frame, so the speed is independent of frame
    /// rate.
    /// </summary>
    private void Move()
    {
        // Сохраняем текущее положение поля (где пустота)
        Vector2 v = transform.position;
        // Прибавляем вычисленное ранее приращение
        transform.Translate(dir);
        lastInput = nextInput;

        // Grows by one cell here instead of moving the last one, so the length rises by one on
        // this step.
        if (ate)
        {
            // Инстанциируем его в позиции пустоты (если бы мы никуда не двигались
            GameObject g = Instantiate(tailPrefab,
                                       v,
                                       Quaternion.identity);
            // Добавляем его в лист в начале
            tail.Insert(0, g.transform);

            // Снова еда не съедена
            ate = false;
            Score++;
            sc.SetText(" " + Score);
        }
        // Помещаем последний элемент в начало
        else if (tail.Count > 0)
        {
            // Перемещаем элемент в позицию, где почти была голова
            tail.Last().position = v;
            // Добавляем последний элемент в начало
            tail.Insert(0, tail.Last());
            // Удаляем последний (за ненадобностью)
            tail.RemoveAt(tail.Count - 1);
        }
    }
    /// <summary>
    /// Only a higher score is written; ties and lower scores leave the best untouched.
    /// </summary>
    public void SaveScore() {
        if (PlayerPrefs.GetInt("BestScore") < Score) {
            PlayerPrefs.SetInt("BestScore", Score);
            PlayerPrefs.Save();
        }
    }
}
