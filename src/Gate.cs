/*
 * Slides the first child toward a world position set in the inspector while a player holding the
 * key is in the trigger, and slides it back to its starting position otherwise.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    private Vector3 closePosition;
    public Vector3 openPosition;
    private GameObject gate;
    private bool isOpening = false;
    public missionONE missionScript;
    public float speed = 5f;

    void Start()
    {
        gate = transform.GetChild(0).gameObject;
        // Captured once in world space, so the gate returns to wherever the child stood at Start.
        closePosition = gate.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(isOpening)
        {
            OpenGate();
        }
        else
        {
            CloseGate();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // The key is checked only on entry, so a player who picks it up while already inside
            // has to leave and re-enter.
            if(missionScript.hasKey)
            {
                isOpening = true;
            }
            else
            {
                return;
            }           
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isOpening = false;
        }
    }

    void OpenGate()
    {
        // MoveTowards moves at most speed units per second and never overshoots the target.
        gate.transform.position = Vector3.MoveTowards(gate.transform.position, openPosition, speed * Time.deltaTime); 
    }

    void CloseGate()
    {
        gate.transform.position = Vector3.MoveTowards(gate.transform.position, closePosition, speed * Time.deltaTime);
    }
}
