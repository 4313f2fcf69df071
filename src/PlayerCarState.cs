using UnityEngine;

/// <summary>
/// What the player's car is doing: roaming free, looking at an offer, on a job, or game over. The
/// modes switch on it every frame; each city scene starts it at FREE.
/// </summary>
public class PlayerCarState : MonoBehaviour
{
    public static PlayerCarState instance;

    public PLAYERCARSTATE CurrentState { get; set; }

    void Awake()
    {
        // Set here, before any mode's MyUpdate runs, since Taxi and Uber only offer jobs in FREE.
        instance = this;
        CurrentState = PLAYERCARSTATE.FREE;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
