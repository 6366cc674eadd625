/*
 * Tracks an enemy's health from maxHealth and replaces the enemy with a corpse when damage brings
 * it to zero or below.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField] private int maxHealth = 100;
    [HideInInspector]
    public int currentHealth;
    public GameObject corpsePrefab;

    void Start()
    {
        currentHealth = maxHealth;
    }

    public void TakeDamage(int damage)
    {
        // Once dead, further hits are ignored, so Die never runs twice.
        if (currentHealth <= 0)
        {
            return;
        }
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        Instantiate(corpsePrefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
