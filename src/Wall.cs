/*
 * Removes the wall once it stops overlapping a Boundary trigger.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Boundary"))
        {
            Destroy(gameObject);
        }
    }
}
