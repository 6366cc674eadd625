/*
 * A spinning pickup that, when the player touches it, sets hasKey on the mission script the gate
 * reads and then removes itself.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public missionONE mission1;
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            mission1.hasKey = true;
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        float rotationSpeed = 50f;
        // Turns 50 degrees per second about each of the three local axes.
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        transform.Rotate(Vector3.right, rotationSpeed * Time.deltaTime);
        transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
}
