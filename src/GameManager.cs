/*
 * A central scene object reached through the static gm. It finds the input and UI managers by
 * child index, spawns the first ball and holds the game paused until the first click. It also
 * keeps the score text current. The score text reads "GOT:" then scoreGot and "NOW:" then the live
 * ball count, e.g. "GOT:5\nNOW:3".
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private Vector2 initializePosition = Vector2.zero;
    [SerializeField]
    public float backGroundVelocity = 3;

    public static GameManager gm;
    public static UIManager uim;
    public static InputManager ipm;
    public static int scoreGot = 0;

    private void Awake()
    {
        gm = this;
        // Statics outlive a scene reload, so the counters and both pools are reset here. Pooled
        // objects from the previous scene no longer exist.
        scoreGot = 0;
        uim = transform.GetChild(1).GetComponent<UIManager>();
        ipm = transform.GetChild(0).GetComponent<InputManager>();
        FireBall.count = 0;
        FireBall.pool.Clear();
        WildFire.pool.Clear();
    }

    void Start()
    {
        //第一个球
        FireBall.Instantiate(initializePosition);
        StartCoroutine(beginTouch());
    }

    IEnumerator beginTouch()
    {
        // The coroutine still resumes every frame at zero time scale, so the click is seen while
        // physics is frozen.
        Time.timeScale = 0;
        while (!Input.GetMouseButtonDown(0))
        {
            yield return 0;
        }
        Time.timeScale = 1;
        uim.startPanel.gameObject.SetActive(false);
    }

    public static void InstantiateWildFire(Vector3 position)
    {
        WildFire.Instantiate(position);
    }

    public void GameOver()
    {
        Time.timeScale = 0;
        StartCoroutine(uim.GameOver());
    }

    public void Finish()
    {
        StartCoroutine(uim.GameFinish());
    }

    public void AddScore()
    {
        scoreGot++;
        ShowScore();
    }

    public void ShowScore()
    {
        uim.scoreDisplayer.text = "GOT:" + scoreGot.ToString() + "\nNOW:" + FireBall.count;
    }
}
