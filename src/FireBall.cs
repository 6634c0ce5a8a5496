/*
 * Player fire balls drift right at the background speed and rise while the mouse is held near
 * them. They live in a static pool and are tallied in count. The static Instantiate reuses a
 * pooled ball or loads a new one. The static Destroy deactivates a ball, pushes it back and calls
 * GameOver once count reaches zero. Because Destroy(GameObject) is declared here, the class's own
 * Destroy(gameObject) calls pool the ball rather than destroy it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class FireBall : MonoBehaviour
{
    [SerializeField]
    private float maxSpeed = 6.0f;
    [SerializeField]
    private float jumpSpeed = 6.0f;
    [SerializeField]
    private float sensitivity = 2.0f;

    private Rigidbody2D rgb;
    public Color color;
    
    private ParticleSystem.MainModule particle;
    public static Stack<GameObject> pool = new Stack<GameObject>();
    public static int count;

    /// <summary>
    /// This is true when the mouse's world x is within sensitivity of the ball's x. For example,
    /// ball x 1, mouse x 2.5 and sensitivity 2 give a gap of 1.5, so it is true.
    /// </summary>
    private bool inMouseScope
    {
        get
        {
            return Mathf.Abs(transform.position.x - InputManager.mousePosition.x) <= sensitivity;
        }
    }

    public void Start()
    {
        rgb = GetComponent<Rigidbody2D>();
        particle = transform.GetChild(0).GetComponent<ParticleSystem>().main;
        Initialize();
    }

    void FixedUpdate()
    {
        if (Input.GetMouseButton(0))
            if (inMouseScope)
            {
                //霹雳向上
                rgb.velocity = new Vector2(rgb.velocity.x, jumpSpeed);
            }

        CheckVelocityBoundary();
    }

    /// <summary>
    /// Clamps the y speed to [-maxSpeed, maxSpeed] and resets x to the background speed each step.
    /// For example, y -9 with maxSpeed 6 becomes -6.
    /// </summary>
    void CheckVelocityBoundary()
    {
        if (rgb.velocity.y < -maxSpeed)
        {
            rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, -maxSpeed);
        }
        else if (rgb.velocity.y > maxSpeed)
        {
            rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, maxSpeed);
        }
        else
            rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, rgb.velocity.y);
    }

    //检查是否离开边界
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Boundary"))
        {
            Destroy(gameObject);
        }
        if (collision.CompareTag("GameOver"))
        {
            GameManager.gm.Finish();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Barrier")||collision.transform.CompareTag("TurnMark"))
        {
            Destroy(gameObject);
        }
    }

    void Initialize()
    {
        rgb.velocity = new Vector2(GameManager.gm.backGroundVelocity, 0);
        particle.startColor = color;
    }

    public static void Instantiate(Vector3 position)
    {
        count++;
        if (pool.Count == 0)
        {
            GameObject fireBall = Resources.Load("FireBall") as GameObject;
            Instantiate(fireBall, position, new Quaternion(0, 0, 0, 0));
        }
        else
        {
            GameObject go = pool.Pop();
            go.GetComponent<FireBall>().Initialize();
            go.transform.position = position;
            go.SetActive(true);
        }
        // Every spawn, new or pooled, adds a point.
        GameManager.gm.AddScore();
    }

    public static void Destroy(GameObject fireBall)
    {
        // The early return keeps an already inactive ball from being counted down or pushed twice.
        if (!fireBall.activeSelf) return;
        count--;
        fireBall.SetActive(false);
        pool.Push(fireBall);
        if (count <= 0)
        {
            GameManager.gm.GameOver();
        }
        GameManager.gm.ShowScore();
    }
}
