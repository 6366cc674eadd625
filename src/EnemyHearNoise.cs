/*
 * Keeps whether the last noise passed to HearNoise reached hearingThreshold, until the next call.
 */
using UnityEngine;

public class EnemyHearNoise : MonoBehaviour
{
    public float hearingThreshold = 1f;
    [HideInInspector]
    public bool hearsPlayer;

    public void HearNoise(float noise)
    {
        hearsPlayer = noise >= hearingThreshold;
    }
}
