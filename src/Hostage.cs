/*
 * Gives a hostage two states each frame: while the player carries it, its body is frozen, its
 * collider is off and it turns to match the player body; otherwise it is simulated again.
 */
using UnityEngine;

public class Hostage : MonoBehaviour
{
    private CharacterMovementScript cMS;
    private Rigidbody rb;
    private BoxCollider boxCol;
    private bool isGrounded;
    GameObject player;
    GameObject playerBody;

    void Start()
    {
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        rb = GetComponent<Rigidbody>();
        player = GameObject.FindWithTag("Player");
        playerBody = GameObject.FindWithTag("PlayerBody");
        rb.useGravity = true;
        boxCol = GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    void Update()
    {
        CheckGrounding();
        // The carried object is checked too, so picking up one hostage leaves the others
        // unaffected.
        if (cMS.carryingBody && cMS.currentBodyCarried == gameObject)
        {
            rb.isKinematic = true;
            rb.useGravity = false;
            boxCol.enabled = false;
            gameObject.transform.rotation = playerBody.transform.rotation;
        }
        else
        {
            rb.isKinematic = false;
            // Gravity applies only while the 0.1-unit downward ray from the transform's position
            // finds nothing, so a grounded hostage rests without it.
            rb.useGravity = !isGrounded;
            boxCol.enabled = true;
        }
          
    }
    void CheckGrounding()
    {
        float distanceToGround = 0.1f;
        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit, distanceToGround))
        {
            // The object is grounded if the raycast hits something
            isGrounded = true;
            return;
        }
        else
        {
            // The object is not grounded
            isGrounded = false;
            return;
        }
    }
}
