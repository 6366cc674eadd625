/*
 * Uses trigger tags to track whether the player and a hostage are both in the zone, and while both
 * are, pressing E returns to the main menu and frees the cursor.
 */
using UnityEngine;

public class ExtractionZone : MonoBehaviour
{
    private bool playerInside;
    private bool hostageInside;
    public GameManager Manager;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag("Player"))
        {
            playerInside = true;
        }
        else if (other.gameObject.CompareTag("Hostage"))
        {
            hostageInside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            playerInside = false;
        }
        else if (other.gameObject.CompareTag("Hostage"))
        {
            hostageInside = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The flags are plain booleans, so any hostage-tagged object that leaves clears
        // hostageInside, even if another one is still inside.
        if(playerInside && hostageInside)
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                Manager.MainMenu();
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
        }
    }
}
