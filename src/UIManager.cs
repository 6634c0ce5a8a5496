/*
 * Holds the game, over, start and finish panels and the score text, found by child position in
 * Awake. Runs the end-of-game screens that wait for a click and then reload the active scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [HideInInspector] public Transform gamePanel;
    [HideInInspector] public Text scoreDisplayer;
    [HideInInspector] public Transform overPanel;
    [HideInInspector] public Transform startPanel;
    [HideInInspector] public Transform finishPanel;
    void Awake()
    {
        // Expects child 0 to be the UI root, with the game, over, start and finish panels at
        // indices 0 to 3. The score text is the game panel's first child.
        Transform ui = transform.GetChild(0);
        gamePanel = ui.GetChild(0);
        scoreDisplayer = gamePanel.GetChild(0).GetComponent<Text>();
        overPanel = ui.GetChild(1);
        startPanel = ui.GetChild(2);
        finishPanel = ui.GetChild(3);
    }

    private void Start()
    {
        overPanel.gameObject.SetActive(false);
        startPanel.gameObject.SetActive(true);
    }

    public IEnumerator GameOver()
    {
        gamePanel.gameObject.SetActive(false);
        overPanel.gameObject.SetActive(true);
        // Frame-based waiting keeps working after GameManager sets the time scale to zero.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return 0;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public IEnumerator GameFinish()
    {
        Time.timeScale = 0;
        gamePanel.gameObject.SetActive(false);
        finishPanel.gameObject.SetActive(true);
        while (!Input.GetMouseButtonDown(0))
        {
            yield return 0;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Update()
    {
        
    }
}
