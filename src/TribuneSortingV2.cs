/*
 * Gives each instance's sprite a descending sorting order on Start from a shared static counter
 * beginning at 200 (200, 199, ...), so later-started sprites draw behind earlier ones.
 */
using UnityEngine;

public class TribuneSortingV2 : MonoBehaviour
{
    void Start()
    {
        GetComponent<SpriteRenderer>().sortingOrder = nextSortingOrder--;
    }
    static int nextSortingOrder = 200;
}
