/*
 * Holds the vertical speed a background takes on touching this mark.
 */
using UnityEngine;

public class TurnMark : MonoBehaviour
{
    public float newVerticalVelocity;
}
