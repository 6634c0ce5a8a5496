/*
 * Swings the object back and forth once it enters a Boundary trigger, and destroys it when it
 * leaves.
 */
using System.Collections;
using UnityEngine;

public class Swing : MonoBehaviour
{
    [SerializeField]
    private float angle;
    [SerializeField]
    private float speed;
    private float realAngle;
    
    IEnumerator Rotate()
    {
        while (true)
        {
            Quaternion q = transform.rotation;
            // Sets an absolute angle each step, ranging over [-angle, angle]. For example, angle
            // 30 with a sine of 0.5 gives 15 degrees.
            realAngle = Mathf.Sin(Time.time * speed) * angle;
            q.eulerAngles = new Vector3(0, 0, realAngle);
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
