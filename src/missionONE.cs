/*
 * Holds the mission's key flag, which the key pickup sets and the gate reads. It also makes block
 * solid only while the player carries a body, leaving it a pass-through trigger otherwise.
 */
using UnityEngine;

public class missionONE : MonoBehaviour
{
    public GameObject block;
    private CharacterMovementScript cMS;
    public bool hasKey;
    private void Start()
    {
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
    }

    private void Update()
    {
        if(cMS.carryingBody)
        {
            block.GetComponent<Collider>().isTrigger = false;
        }
        else
        {
            block.GetComponent<Collider>().isTrigger = true;
        }
    }
}
