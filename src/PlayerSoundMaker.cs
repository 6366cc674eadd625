/*
 * Each frame picks a noise level from the movement script's flags, and every collider with
 * EnemyHearNoise inside this object's trigger gets that level on each physics step, then zero when
 * it leaves.
 */
using UnityEngine;

public class PlayerSoundMaker : MonoBehaviour
{
    public CharacterMovementScript CMs;
    public float MoveSound, crouchSound, crawlSound, sprintSound;
    public float currentSound;

    void Update()
    {
        // Checks run in priority order, so sprinting beats crawling and crawling beats crouching;
        // moving while crouched and sprinting gives sprintSound.
        if (CMs.isMoving && !CMs.isCrouching && !CMs.isCrawling && !CMs.isSprinting)
        {
            currentSound = MoveSound;
        }
        else if (CMs.isCrouching && !CMs.isCrawling && !CMs.isSprinting && CMs.isMoving)
        {
            currentSound = crouchSound;
        }
        else if (CMs.isCrawling && !CMs.isSprinting && CMs.isMoving)
        {
            currentSound = crawlSound;
        }
        else if (CMs.isSprinting && CMs.isMoving)
        {
            currentSound = sprintSound;
        }
        else if (!CMs.isMoving)
        {
            currentSound = 0;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<EnemyHearNoise>() != null)
        {
            other.GetComponent<EnemyHearNoise>().HearNoise(currentSound);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<EnemyHearNoise>() != null)
        {
            // Sends zero so the listener doesn't keep the last level after it leaves.
            other.GetComponent<EnemyHearNoise>().HearNoise(0);
        }
    }
}
