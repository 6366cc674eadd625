/*
 * Tracks the player's hit points starting at maxHealth. TakeDamage subtracts damage unless GodMode
 * is set, and at zero or below turns off the movement and camera scripts and shows the death
 * panel.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] private int maxHealth = 100;
    [HideInInspector]
    public int currentHealth;

    private CharacterMovementScript player;
    private PlayerCamera playerShooting;
    public GameObject deathPanel;
    [HideInInspector]
    public bool GodMode;

    void Start()
    {
        currentHealth = maxHealth;
        // Die relies on both references found here, so this object needs a CharacterMovementScript
        // and the scene needs a MainCamera-tagged PlayerCamera.
        player = GetComponent<CharacterMovementScript>();
        deathPanel.SetActive(false);
        playerShooting = GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>();
    }

    public void TakeDamage(int damage)
    {
        if (!GodMode)
        {
            currentHealth -= damage;
            Debug.Log(currentHealth);
            if (currentHealth <= 0)
            {
                Die();
            }
        }
    }

    void Die()
    {
        player.enabled = false;
        playerShooting.enabled = false;
        deathPanel.SetActive(true);
    }
}
