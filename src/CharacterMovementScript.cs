/*
 * Drives the player's CharacterController every frame from input: walking, sprinting, crouch and
 * crawl stances, a timed dive, climbing onto ledges, moving along cover, gravity, carrying bodies
 * and placing an aim target. Update calls these steps in a fixed order. They share state through
 * flags such as isCrouching, isCrawling, canWalk, inCover and posFix, and through movementSpeed,
 * which the stance steps set and Walk uses on the next frame. A separate object tagged PlayerBody
 * holds the Animator and is turned and moved to follow the controller. PlayerCamera's isAiming
 * stops body turning and sprinting. A coroutine rebuilds the cover list at intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterMovementScript : MonoBehaviour
{
    [Header("Speed Options")]
    public float walkSpeed = 6f;
    public float sprintSpeed = 10f;
    public float crouchSpeed = 3f;
    public float crawlingSpeed = 2f;
    /// <summary>
    /// Set by Sprint, Crouch and Crawl and read by Walk; Start initialises it to walkSpeed.
    /// </summary>
    private float movementSpeed;
    private Vector3 movement;
    private float gravity = -9.81f;
    /// <summary>
    /// Accumulated vertical speed in units per second, where negative means downward.
    /// </summary>
    private float verticalVelocity;
    public float DiveSpeed = 10f;
    /// <summary>
    /// A dive lasts DiveTime seconds at DiveSpeed, so the defaults cover 10 × 0.25 = 2.5 units.
    /// </summary>
    public float DiveTime = 0.25f;
    [Header("Player Checks")]
    [HideInInspector]
    public bool isMoving;
    [HideInInspector]
    public bool isCrouching;
    [HideInInspector]
    public bool isCrawling;
    [HideInInspector]
    public bool isSprinting;
    private bool canFall = true;
    private bool canWalk = true;
    private bool isGrounded;
    private bool canClimb;
    [HideInInspector]
    public bool canDive = true;
    private bool isDiving;
    [Header("Stand, Crouch, Crawl Options")]
    private float standingHeight = 1.9f;
    private float crouchingHeight = 1f;
    private float crawlingHeight = 0.8f;
    private Vector3 standingCenter = new Vector3(0f, 1f, 0f);
    private Vector3 crouchingCenter = new Vector3(0f, 0.6f, 0f);
    private Vector3 crawlingCenter = new Vector3(0f, 0.4f, 0f);
    /// <summary>
    /// Seconds Crouch must be held before it switches to crawling instead of toggling crouch.
    /// </summary>
    private float timeToCrawl = 0.3f;
    /// <summary>
    /// Seconds the Crouch button has been held without a break; reset to zero on any frame it is
    /// up.
    /// </summary>
    private float pressAmount;
    [Header("Referances")]
    private CharacterController characterController;
    private GameObject PlayerBody;
    private Animator animator;
    private PlayerCamera cam;
    [Header("Climbing")]
    public float climbDistance;
    public LayerMask climbLayer;
    private GameObject interactPosition;
    /// <summary>
    /// True when no climb is running; it blocks a second climb and, while false, stops
    /// MoveBodyWithPlayer from snapping the body to the controller.
    /// </summary>
    bool posFix = true;
    [Header("Interact")]
    public Transform carryBody;
    Ray interactRay;
    [HideInInspector]
    public bool carryingBody;
    [HideInInspector]
    public GameObject currentBodyCarried;
    [HideInInspector]
    public bool BaseAlerted;
    GameObject aimTarget;
    [Header("Enemy Covers")]
    public string coverTag = "Cover";

    public List<GameObject> availableCovers;
    public float coverDistance = 1.5f;

    [Header("Cover")]
    public LayerMask coverLayer;
    bool inCover;

    // Start is called before the first frame update
    void Start()
    {
        // Every tag looked up here must exist in the scene, because FindWithTag returns null
        // otherwise and the following GetComponent calls and later uses throw.
        PlayerBody = GameObject.FindWithTag("PlayerBody");
        animator = PlayerBody.GetComponent<Animator>();
        characterController = GetComponent<CharacterController>();
        cam = GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>();
        interactPosition = GameObject.FindWithTag("interect");
        aimTarget = GameObject.FindWithTag("EnemyAimTarget");
        movementSpeed = walkSpeed;

        StartCoroutine(FOVRoutine());
    }

    void Update()
    {
        // Walk moves with the movementSpeed that Sprint, Crouch and Crawl left on the previous
        // frame. Gravity reads the isGrounded that Grounded stored last frame, because each runs
        // before the step that updates what it reads.
        Walk();
        Sprint();
        Crouch();
        Crawl();
        // A new Climb coroutine is started every frame and ends at once unless E was pressed this
        // frame; the same E press is also handled by Interact.
        StartCoroutine(Climb());
        Cover();
        CoverMove();
        Gravity();
        Grounded();
        Animate();
        HoldButton();
        Interact();
        Target();

        MoveBodyWithPlayer();
    }

    void Cover()
    {
        // Q toggles cover: entering needs a coverLayer hit within coverDistance straight ahead of
        // interactPosition, and leaving needs nothing.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (!inCover)
            {
                if(Physics.Raycast(interactPosition.transform.position, interactPosition.transform.forward, out RaycastHit raycastHit, coverDistance, coverLayer))
                {
                    Debug.Log("InCover");
                    isMoving = false;

                    inCover = true;
                    // With walking off, CoverMove handles horizontal movement until cover is left.
                    canWalk = false;
                }
            }
            else
            {
                Debug.Log("OutOfCover");

                inCover = false;
                canWalk = true;

            }
        }
    }

    void CoverMove()
    {
        if (inCover)
        {
            // The cover must stay in front every frame; losing the hit leaves cover and turns
            // walking back on.
            if(Physics.Raycast(interactPosition.transform.position, interactPosition.transform.forward, out RaycastHit raycastHit1, coverDistance, coverLayer))
            {
                float horInput = Input.GetAxis("Horizontal");

                Vector3 rightMovement = transform.right * horInput;
                rightMovement = rightMovement.normalized;

                Bounds bounds = raycastHit1.transform.GetComponent<Collider>().bounds;
                // The goal is the nearest point on the cover's bottom face plus one unit sideways
                // for the input direction. Moving by the offset times crawlingSpeed and deltaTime
                // covers a fraction of the gap each frame: a 1 unit gap at 60 fps with
                // crawlingSpeed 2 moves about 0.033 units.
                Vector3 targetPos = GetClosestPointOnLowerEdge(bounds, transform.position) + rightMovement;
                characterController.Move((targetPos - transform.position) * Time.deltaTime * crawlingSpeed);
            }
            else
            {
                inCover = false;
                canWalk = true;
            }
        }
    }

    /// <summary>
    /// Clamps the player position to the box and drops it to the box's lowest y, so CoverMove's
    /// target lies at the base of the cover.
    /// </summary>
    Vector3 GetClosestPointOnLowerEdge(Bounds bounds, Vector3 playerPosition)
    {
        Vector3 closestPoint = bounds.ClosestPoint(playerPosition);
        closestPoint.y = bounds.min.y; // Set the y-coordinate to the minimum y of the bounds

        return closestPoint;
    }

    void Walk()
    {
        if (canWalk)
        {
            float horInput = Input.GetAxis("Horizontal");
            float verInput = Input.GetAxis("Vertical");

            // Normalising before scaling keeps diagonal input from being faster: input (1,1) still
            // moves at exactly movementSpeed.
            movement = (transform.right * horInput + transform.forward * verInput).normalized;
            movement *= movementSpeed;
            characterController.Move(movement * Time.deltaTime);

            if (movement.magnitude >= 0.1f)
            {
                if (!cam.isAiming)
                {
                    // Atan2(x, z) gives the world yaw of the movement direction, so movement along
                    // +x gives 90 degrees. While aiming, the body is not turned and keeps the
                    // facing PlayerCamera sets.
                    float targetAngle = Mathf.Atan2(movement.x, movement.z) * Mathf.Rad2Deg;
                    Quaternion lookingAngle = Quaternion.Euler(0f, targetAngle, 0f);
                    PlayerBody.transform.rotation = lookingAngle;
                }

                isMoving = true;
            }
            else
            {
                isMoving = false;
            }

            if (Input.GetButtonDown("Jump") && !isCrawling && !isDiving && canDive)
            {
                    StartCoroutine(Dive());
                    isDiving = true;
                    animator.SetTrigger("Dive");
            }
        }
    }

    /// <summary>
    /// Pushes the controller along the body's facing for DiveTime seconds, then sets crouch and
    /// crawl, so every dive ends prone.
    /// </summary>
    IEnumerator Dive()
    {
        float startTime = Time.time;
        while (Time.time < startTime + DiveTime)
        {
            characterController.Move(PlayerBody.transform.forward * DiveSpeed * Time.deltaTime);
            yield return null;
        }
        isCrouching = true;
        isCrawling = true;
        isDiving = false;
        animator.SetBool("isCrawling", true);
    }

    void Sprint()
    {
        // Sprinting starts only while moving, uncrouched and not aiming, and ends as soon as
        // movement stops or the button is released, which restores walkSpeed.
        if (Input.GetButton("Sprint") && isMoving && !isSprinting && !isCrouching && !cam.isAiming)
        {
            isSprinting = true;
            movementSpeed = sprintSpeed;
        }
        if (isSprinting)
        {
            if (!isMoving || !Input.GetButton("Sprint"))
            {
                isSprinting = false;
                movementSpeed = walkSpeed;
            }
        }

    }

    void Crouch()
    {
        // When crouching and crawling at once, this height is set first and Crawl, which runs
        // next, overwrites it with the crawl values.
        if (isCrouching && isGrounded)
        {
            characterController.height = crouchingHeight;
            characterController.center = crouchingCenter;

            animator.SetBool("isMoving", false);
            animator.SetBool("isSprinting", false);
        }
        if (!isCrouching && !isCrawling)
        {
            characterController.height = standingHeight;
            characterController.center = standingCenter;

        }   
        if(isCrouching && !isCrawling)
        {
            movementSpeed = crouchSpeed;
        }
        // Restores walkSpeed on every frame the player is standing and not sprinting.
        if(!isCrouching && !isSprinting && !isCrawling)
        {
            movementSpeed = walkSpeed;
        }
    }

    void Crawl()
    {
        if (isCrawling && isGrounded)
        {
            characterController.height = crawlingHeight;
            characterController.center = crawlingCenter;

            animator.SetBool("isMoving", false);
            animator.SetBool("isSprinting", false);
        }
        // Runs after Crouch, so crawlingSpeed replaces crouchSpeed whenever both flags are set.
        if (isCrawling)
        {
            movementSpeed = crawlingSpeed;
        }
    }

    IEnumerator Climb()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            Ray ray = new Ray(interactPosition.transform.position, transform.forward);
            // The ray starts at interactPosition but points along this object's forward, so the
            // climbable must be within climbDistance in front of it.
            canClimb = Physics.Raycast(ray, out RaycastHit hit, climbDistance, climbLayer);
            if (canClimb && posFix)
            {
                // Clearing posFix before the wait blocks a second climb and stops
                // MoveBodyWithPlayer while the Climb animation plays.
                posFix = false;
                animator.SetTrigger("Climb"); 
                // hit comes from the E frame. After the 1.3 second wait the controller moves in
                // one step to the ledge point from ClosestPoint, 0.1 units below its top, so the
                // hit object needs a BoxCollider.
                yield return new WaitForSeconds(1.3f);

                Bounds bounds = hit.transform.GetComponent<BoxCollider>().bounds;
                Vector3 closestPoint = ClosestPoint(bounds, transform.position);
                characterController.Move(closestPoint - transform.position - new Vector3(0, 0.1f, 0));
                
                posFix = true;
            } 
        }
    }

    /// <summary>
    /// Takes the point of the box nearest the player, lifts it to the top face and shifts it 0.3
    /// units inward on x and z. A box centred at x 0 with half-width 1 and the player at x 3 gives
    /// x 1, which is past the centre, so the result is x 0.7. A point exactly at the centre
    /// coordinate is shifted +0.3.
    /// </summary>
    internal static Vector3 ClosestPoint(Bounds bounds, Vector3 playerPosition)
    {
        Vector3 closestPoint = bounds.ClosestPoint(playerPosition);
        closestPoint.y = bounds.max.y;

        float xOffset = (closestPoint.x > bounds.center.x) ? -.3f : .3f;
        float zOffset = (closestPoint.z > bounds.center.z) ? -.3f : .3f;

        closestPoint.x += xOffset;
        closestPoint.z += zOffset;

        return closestPoint;
    }

    void Gravity()
    {
        if (canFall)
        {
            // Resetting to -2 while grounded stops downward speed from building up and keeps the
            // controller pressed to the floor. At 60 fps a grounded frame goes from -2 to about
            // -2.16 and moves down about 0.036 units.
            if (isGrounded && verticalVelocity < 0)
            {
                verticalVelocity = -2f;
            }

            verticalVelocity += gravity * Time.deltaTime;

            Vector3 gravityMove = new Vector3(0, verticalVelocity, 0);
            characterController.Move(gravityMove * Time.deltaTime);
        }
    }

    void Grounded()
    {
        // Read after Gravity has moved, so it reflects this frame's move; Gravity, Crouch and
        // Crawl use it on the next frame.
        isGrounded = characterController.isGrounded;
        if (isGrounded && verticalVelocity < 0)
        {
            verticalVelocity = -2f;
        }
    }

    void Animate()
    {
        // Each animator bool is rewritten from the flags every frame, and isSprinting is only
        // switched on when not aiming.
        if (isMoving && !isSprinting && !isCrouching && !isCrawling)
        {
            animator.SetBool("isMoving", true);
        }
        if (!isMoving && !isSprinting && !isCrouching && !isCrawling)
        {
            animator.SetBool("isMoving", false);
        }
        if (isMoving && isSprinting && !isCrouching && !cam.isAiming)
        {
            animator.SetBool("isSprinting", true);
        }
        if (isMoving && !isSprinting && !isCrouching)
        {
            animator.SetBool("isSprinting", false);
        }
        if (isCrouching)
        {
            animator.SetBool("isCrouching", true);
        }
        if (!isCrouching)
        {
            animator.SetBool("isCrouching", false);
        }
        if (isCrouching && isMoving)
        {
            animator.SetBool("isCrouchWalking", true);
        }
        if (isCrouching && !isMoving)
        {
            animator.SetBool("isCrouchWalking", false);
        }
        if (!isCrouching)
        {
            animator.SetBool("isCrouchWalking", false);
        }
        if (isCrawling)
        {
            animator.SetBool("isCrawling", true);
        }
        if (!isCrawling)
        {
            animator.SetBool("isCrawling", false);
        }
    }

    void HoldButton()
    {
        // A tap toggles crouch because on the press frame pressAmount is one frame's deltaTime,
        // below timeToCrawl. Holding past timeToCrawl, about 19 frames at 60 fps, switches to
        // crawl.
        if (Input.GetButton("Crouch"))
        {
            pressAmount += Time.deltaTime;
        }
        else
        {
            pressAmount = 0f;
        }
        if (Input.GetButtonDown("Crouch") && pressAmount < timeToCrawl)
        {
            isCrouching = !isCrouching;
        }
        if (Input.GetButton("Crouch") && pressAmount > timeToCrawl && !isCrawling)
        {
            isCrawling = true;
            isCrouching = true;
        }
        // A press while crawling first flips isCrouching above, then this sets it back to true, so
        // the press always goes from crawl to crouch.
        if (Input.GetButtonDown("Crouch") && isCrawling)
        {
            isCrawling = false;
            isCrouching = true;
        }
    }

    void Interact()
    {
        // E drops a carried body, or else picks up a Hostage or Corpse hit within 1 unit ahead.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (carryingBody)
            {
                carryingBody = false;
                currentBodyCarried = null;
            }
            else
            {
                interactRay = new Ray(interactPosition.transform.position, transform.forward);
                if (Physics.Raycast(interactRay, out RaycastHit hit, 1f))
                {
                    if (hit.transform.CompareTag("Hostage") || hit.transform.CompareTag("Corpse"))
                    {
                        carryingBody = true;
                        currentBodyCarried = hit.transform.gameObject;
                    }
                }
            }
        }

        if (carryingBody && currentBodyCarried != null)
        {
            // The carried object is moved to carryBody every frame rather than parented to it.
            currentBodyCarried.transform.position = carryBody.position;
        }
    }

    void Target()
    {
        // The aim target sits 0.8, 0.4 or 0.1 units above this object's position for standing,
        // crouching and crawling.
        if (!isCrouching && !isCrawling)
        {
            aimTarget.transform.position = new Vector3(transform.position.x,transform.position.y + 0.8f, transform.position.z);
        }
        if (isCrouching && !isCrawling)
        {
            aimTarget.transform.position = new Vector3(transform.position.x, transform.position.y + 0.4f, transform.position.z);
        }
        if (isCrawling)
        {
            aimTarget.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
        }
    }

    /// <summary>
    /// After a 0.2 second delay fills availableCovers with every cover-tagged object, then replaces
    /// the list through FieldOfViewCheck every 0.2 seconds.
    /// </summary>
    IEnumerator FOVRoutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        yield return wait;
        foreach (GameObject cover in GameObject.FindGameObjectsWithTag(coverTag))
        {
            availableCovers.Add(cover);
        }
        while (true)
        {
            yield return wait;
            FieldOfViewCheck();
        }
    }

    void FieldOfViewCheck()
    {
        availableCovers.Clear();

        foreach (var cover in GameObject.FindGameObjectsWithTag(coverTag))
        {
            if (cover == null)
            {
                Debug.LogWarning("Cover object is null!");
                continue;
            }

            // The ray toward each cover has no length limit. A cover is left out when the first
            // collider hit is cover-tagged, and kept when nothing is hit or another object is hit
            // first.
            if (Physics.Raycast(new Ray(transform.position, cover.transform.position - transform.position), out RaycastHit hit, Mathf.Infinity) && hit.transform.CompareTag(coverTag))
            {
                availableCovers.Remove(cover);
            }
            else
            {
                availableCovers.Add(cover);
            }
        }
    }

    void MoveBodyWithPlayer()
    {
        if (posFix)
        {
            // Copies only position; Walk and PlayerCamera set the body's rotation.
            PlayerBody.transform.position = transform.position;
        }
    }
}
