/*
 * Each frame, converts the mouse's screen position to world space, using minus the camera's z as
 * depth, and stores it statically.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public Camera mainCamera;
    public static Vector2 mousePosition;

    void Start()
    {
        mainCamera = Camera.main;
    }

    void Update()
    {
        mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,-mainCamera.transform.position.z));
    }
}
