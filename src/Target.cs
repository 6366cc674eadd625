/*
 * A waypoint trigger that, when an enemy enters, marks it as on target, advances its target index
 * and rolls a cooldown between its min and max.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public bool isSingleUse;
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            other.GetComponent<EnemyPatroler>().onTarget = true;
            other.GetComponent<EnemyPatroler>().currentTarget++;
            other.GetComponent<EnemyPatroler>().currentCooldownTimer = Random.Range(other.GetComponent<EnemyPatroler>().minCooldownTime, other.GetComponent<EnemyPatroler>().maxCooldownTime);
            if (isSingleUse)
            {
                // Single-use waypoints disappear after the first enemy reaches them.
                Destroy(gameObject);
            }
        }
    }
}
