/*
 * Pooled flames watch for a fire ball inside their discover radius, with no obstacle on the
 * raycast between them. They then play a short effect, drift toward the ball for up to 1.5
 * seconds, become a new fire ball and return to the pool. Since Destroy(GameObject) is declared
 * here, the class's own Destroy(gameObject) calls pool rather than destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WildFire : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed = 3.0f;
    [SerializeField]
    private float targetDistance = 2.0f;
    [SerializeField]
    private float discoverDistance = 3.0f;

    public Color color;
    public static Stack<GameObject> pool = new Stack<GameObject>();
    private ParticleSystem.MainModule particle;
    private CircleCollider2D circleCollider;
    private Camera mainCamera;

    void Start()
    {
        mainCamera = GameManager.ipm.mainCamera;
        circleCollider = GetComponent<CircleCollider2D>();
        circleCollider.radius = discoverDistance;
        particle = transform.GetChild(0).GetComponent<ParticleSystem>().main;
        Initialize();
    }

    void FixedUpdate()
    {
        if (transform.position.x <= mainCamera.transform.position.x - 10.8f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The ray starts 0.3 above the center and points at the ball. Any hit within
        // discoverDistance on layer mask 1024 blocks following.
        if (collision.CompareTag("FireBall"))
        {
            //有障碍
            if (Physics2D.Raycast(transform.position + new Vector3(0, 0.3f, 0), collision.transform.position - (transform.position + new Vector3(0, 0.3f, 0)), discoverDistance, 1024))
            {
                return;
            }
            // Turning the trigger off keeps later stay events from starting more Follow
            // coroutines.
            circleCollider.enabled = false;
            if(gameObject.activeSelf)
                StartCoroutine(Follow(collision.transform));
        }
    }

    IEnumerator VFX_Follow(Transform target)
    {
        Vector3 startPoint = target.position;
        Transform vfx = Instantiate(Resources.Load("VFX_Follow") as GameObject).transform;
        // t * 4 maps the 0 to 0.25 second run onto 0 to 1, so the effect travels from the ball's
        // starting point to this flame.
        for (float t = 0; t <= 0.25f; t += Time.deltaTime)
        {
            vfx.LookAt(transform);
            vfx.position = Vector3.Lerp(startPoint, transform.position, t * 4);
            yield return new WaitForFixedUpdate();
        }
        // Qualified so the effect is destroyed rather than pushed into this class's pool.
        Object.Destroy(vfx.gameObject);
    }

    IEnumerator Follow(Transform target)
    {
        yield return StartCoroutine(VFX_Follow(target));
        Vector3 offset = new Vector3(Random.Range(-targetDistance, targetDistance), 0, 0);
        Color targetColor = target.GetComponent<FireBall>().color;
        float startTime = Time.time;
        //近距离跟随
        Vector3 move = target.position - transform.position + offset;
        // Loops until the flame is within 1 unit of the offset target or 1.5 seconds pass.
        while (move.magnitude >= 1f)
        {
            transform.Translate(move.normalized * moveSpeed * Time.deltaTime);
            // Color.Lerp clamps t to [0,1]; t is the distance over (discoverDistance -
            // targetDistance). With defaults 3 and 2, a distance of 2 gives t 2, clamped to 1,
            // which is the ball's color.
            particle.startColor = Color.Lerp(color,targetColor,move.magnitude/(discoverDistance - targetDistance));
            //向上移
            if (Time.time - startTime <= 0.5f && transform.position.y - target.position.y > 0)
            {
                transform.Translate(new Vector3(0, moveSpeed * Time.deltaTime * 0.3f, 0));
            }
            if (Time.time - startTime >= 1.5)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            move = target.position - transform.position + offset;
        }
        FireBall.Instantiate(transform.position);
        Destroy(gameObject);
    }

    //对象池相关
    public void Initialize()
    {
        circleCollider.enabled = true;
        particle.startColor = color;
    }

    /// <summary>
    /// Pooled objects have already run Start, so Initialize can use their cached collider. Fresh
    /// ones initialize in Start instead.
    /// </summary>
    public static void Instantiate(Vector3 position)
    {
        if (pool.Count == 0)
        {
            GameObject wildFire = Resources.Load("WildFire") as GameObject;
            Object.Instantiate(wildFire, position, new Quaternion(0, 0, 0, 0));
        }
        else
        {
            GameObject go = pool.Pop();
            go.GetComponent<WildFire>().Initialize();
            go.transform.position = position;
            go.SetActive(true);
        }
    }

    public static void Destroy(GameObject wildFire)
    {
        wildFire.SetActive(false);
        pool.Push(wildFire);
    }
}
