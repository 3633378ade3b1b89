/*
 * Spawns food at a random whole-number point between the four border transforms, and picks again
 * whenever another collider lies within radius 2 of that point.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    public GameObject foodPrefab;

    public Transform borderTop;
    public Transform borderBottom;
    public Transform borderLeft;
    public Transform borderRight;
    bool normalGeneration;

    public void Generate()
    {
        normalGeneration = true;
        // The cast truncates toward zero, so a draw of 3.7 gives 3 and a draw of -3.7 gives -3.
        int x = (int)Random.Range(borderLeft.position.x, borderRight.position.x);
        int y = (int)Random.Range(borderBottom.position.y, borderTop.position.y);

        if (Physics2D.OverlapCircle(new Vector2(x, y), 2) == null)
        {
            Instantiate(foodPrefab, new Vector2(x, y), Quaternion.identity);
        }
        else
        {
            Generate();
        }
    }
    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Die")
        {
            Destroy(foodPrefab);
            Generate();
        }
    }
}
