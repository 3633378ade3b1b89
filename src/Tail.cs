/*
 * Holds a Transform reference and an integer that SetTail assigns together.
 */
using UnityEngine;

public class Tail : MonoBehaviour
{
    public Transform pos;
    public int ListPos;

    public void SetTail(Transform p, int lp)
    {
        pos = p;
        ListPos = lp;
    }
}
