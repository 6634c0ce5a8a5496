/*
 * Spins the object by angle degrees each physics step once it enters a Boundary trigger, and
 * destroys it when it leaves.
 */
using System.Collections;
using UnityEngine;

public class Rotation : MonoBehaviour
{
    [SerializeField]
    private float angle;
    IEnumerator Rotate()
    {
        while (true)
        {
            // Quaternion is a struct, so the edited copy must be assigned back to the transform.
            Quaternion q = transform.rotation;
            q.eulerAngles += new Vector3(0,0,angle);
            transform.rotation = q;
            yield return new WaitForFixedUpdate();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Boundary"))
        {
            StartCoroutine(Rotate());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Boundary"))
        {
            Destroy(gameObject);
        }
    }
}
