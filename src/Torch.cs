/*
 * On first entering a Boundary trigger, spawns instantiateCount wild fires at its position. The
 * flag stops repeat spawns, and leaving the trigger destroys the torch.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    [SerializeField]
    private int instantiateCount = 1;
    private bool hasInstantiate = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Boundary") && !hasInstantiate)
        {
            for (int i = 0; i < instantiateCount; i++)
            {
                WildFire.Instantiate(transform.position);
            }
            hasInstantiate = true;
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
