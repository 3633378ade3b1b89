/*
 * Handles the snake detector's trigger hits: food makes the snake grow and spawns new food, and
 * anything else ends the game.
 */
using UnityEngine;

public class Detector : MonoBehaviour
{
    public SnakeController snakeController;

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.name.StartsWith("FoodPrefab"))
        {
            snakeController.ate = true;
            Destroy(coll.gameObject);

            snakeController.generator.Generate();
        }
        else {
            snakeController.SaveScore();
            // A zero time scale halts the scaled-time Move repetition until Restart sets it back.
            Time.timeScale = 0;
            snakeController.lose.SetActive(true);
            
        }
    }
}
