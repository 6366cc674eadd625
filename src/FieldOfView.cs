/*
 * Every 0.2 s, checks whether the object tagged EnemyAimTarget is within radius and inside the
 * angle cone around forward. If it is, casts a ray toward it, and the enemy sees the player only
 * when that ray's first hit is tagged Player.
 */
using System.Collections;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public float radius = 10f;
    public float angle = 90f;
    [HideInInspector]
    public bool canSeePlayer;
    private GameObject player;

    void Start()
    {
        player = GameObject.FindWithTag("EnemyAimTarget");

        StartCoroutine(FOVRoutine());
    }

    IEnumerator FOVRoutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        while (true)
        {
            // The first check comes 0.2 s after Start, so canSeePlayer stays false until then.
            yield return wait;
            FieldOfViewCheck();
        }
    }

    void FieldOfViewCheck()
    {
        Vector3 directionToTarget = player.transform.position - transform.position;
        // The cone is split in half: an angle of 90 lets the target be up to 45 degrees off
        // forward.
        if (directionToTarget.magnitude <= radius && Vector3.Angle(transform.forward, directionToTarget) < angle / 2)
        {
            canSeePlayer = Physics.Raycast(new Ray(transform.position, directionToTarget), out RaycastHit hit, radius) && hit.collider.CompareTag("Player");
        }
        else
        {
            canSeePlayer = false;
        }
    }
}
