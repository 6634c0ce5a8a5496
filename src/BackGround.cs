/*
 * Moves the background sideways at the game's set speed and, on touching a turn mark, also takes
 * that mark's vertical speed.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class BackGround : MonoBehaviour
{
    private Rigidbody2D rgb;

    void Start()
    {
        rgb = GetComponent<Rigidbody2D>();
        rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, 0);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The x speed stays at backGroundVelocity; only y changes.
        if (collision.CompareTag("TurnMark"))
        {
            //下一帧才会作用
            rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, collision.GetComponent<TurnMark>().newVerticalVelocity);
        }
    }
}
