/*
 * Counts a per-enemy timer down while its FieldOfView sees or its EnemyHearNoise hears the player,
 * and sets the player's BaseAlerted once the timer reaches zero. Otherwise the timer refills at
 * the same rate toward the manager's BaseAlertTime. With a BaseAlertTime of 2 at 60 frames a
 * second, 120 frames of contact raise the alert.
 */
using UnityEngine;

public class EnemyDetector : MonoBehaviour
{
    [HideInInspector]
    public float currentDetectionTime;
    private GameManager manager;
    private CharacterMovementScript cMS;
    private FieldOfView fieldOfView;
    private EnemyHearNoise hearNoise;

    void Start()
    {
        manager = GameObject.FindWithTag("Manager").GetComponent<GameManager>();
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        fieldOfView = GetComponent<FieldOfView>();
        hearNoise = GetComponent<EnemyHearNoise>();
        // The timer starts full, so the first detection always needs the whole BaseAlertTime.
        currentDetectionTime = manager.BaseAlertTime;
    }

    void Update()
    {
        Detection();
    }

    private void Detection()
    {
        // Once the player is alerted, this branch is skipped and the timer only refills.
        if ((fieldOfView.canSeePlayer || hearNoise.hearsPlayer) && !cMS.BaseAlerted)
        {
            currentDetectionTime -= Time.deltaTime;
            if (currentDetectionTime <= 0)
            {
                cMS.BaseAlerted = true;
            }
        }
        else if (currentDetectionTime < manager.BaseAlertTime)
        {
            // The refill can pass BaseAlertTime by up to one frame's deltaTime.
            currentDetectionTime += Time.deltaTime;
        }
    }
}
