/*
 * Moves the enemy toward its current target at speed each frame, facing it, and while onTarget is
 * set waits for currentCooldownTimer to run out instead. The public state is set by other code;
 * this class only clears onTarget and steps currentTarget past null targets.
 */
using UnityEngine;

public class EnemyPatroler : MonoBehaviour
{
    public Transform[] targets;
    public float speed = 2f;
    public float minCooldownTime = 1f;
    public float maxCooldownTime = 3f;
    [HideInInspector]
    public int currentTarget;
    [HideInInspector]
    public bool onTarget;
    [HideInInspector]
    public float currentCooldownTimer;

    void Update()
    {
        if (onTarget)
        {
            Cooldown();
        }
        else
        {
            Patrol();
        }
    }

    void Cooldown()
    {
        currentCooldownTimer -= Time.deltaTime;
        if (currentCooldownTimer <= 0)
        {
            onTarget = false;
        }
    }

    void Patrol()
    {
        if (targets.Length == 0)
        {
            return;
        }
        // Wraps the index, so skipping the last target leads back to 0.
        if (currentTarget >= targets.Length)
        {
            currentTarget = 0;
        }
        if (targets[currentTarget] == null)
        {
            currentTarget++;
            return;
        }

        Vector3 targetPosition = targets[currentTarget].position;
        transform.LookAt(targetPosition);
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
    }
}
