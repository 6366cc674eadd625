/*
 * Switches a body each frame between a limp ragdoll and a rigid carried state, depending on
 * whether the player's movement script reports carrying this exact object. Player references are
 * found by tag in Start, so those objects must exist when the scene starts. Grounding is checked
 * first in every frame, and the root Rigidbody is frozen while something lies just below it.
 */
using UnityEngine;

public class Corpse : MonoBehaviour
{
    public Collider[] cols;
    public Rigidbody[] rigs;
    private Rigidbody rb;
    private GameObject playerBody;
    private CharacterMovementScript cMS;
    private bool isGrounded = false;
    // Start is called before the first frame update
    void Start()
    {
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        rb = GetComponent<Rigidbody>();
        playerBody = GameObject.FindWithTag("PlayerBody");
    }

    // Update is called once per frame
    void Update()
    {
        CheckGrounding();
        // Both conditions matter, because carryingBody alone would also freeze every other corpse
        // while one is being held.
        if (cMS.carryingBody && cMS.currentBodyCarried == gameObject)
        {
            DisableRagdoll();        
        }
        else
        {
            EnableRagdoll();
        }
    }

    public void EnableRagdoll()
    {
        foreach(var col in cols)
        {
            col.enabled = true;
        }
        foreach(var rig in rigs)
        {
            rig.isKinematic = false;
            rig.useGravity = true;
        }
    }

    public void DisableRagdoll()
    {
        // The carrier's rotation is copied before the colliders go off, so the carried body faces
        // the same way as the player body.
        gameObject.transform.rotation = playerBody.transform.rotation;
        foreach(var col in cols)
        {
            col.enabled = false;
        }
        foreach (var rig in rigs)
        {
            rig.isKinematic = true;
            rig.useGravity = false;
        }
    }

    void CheckGrounding()
    {
        // The ray starts at the transform's position and points down; its length is half the
        // SphereCollider's world-space height plus a small margin.
        float distanceToGround = GetComponent<SphereCollider>().bounds.extents.y + 0.0001f;
        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit, distanceToGround))
        {
            // The object is grounded if the raycast hits something
            isGrounded = true;

        }    
        else
        {
            // The object is not grounded
            isGrounded = false;

        }

        if(isGrounded)
        {
            rb.isKinematic = true;
        }
        if (!isGrounded)
        {
            rb.isKinematic = false;
        }
    }

  


}
