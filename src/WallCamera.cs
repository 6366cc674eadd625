/*
 * Sweeps a wall camera between two yaw limits and counts a detection timer down while the player
 * is in its trigger and an unblocked ray reaches them, setting the shared BaseAlerted flag when
 * the timer reaches zero. Unlike the turret, it keeps sweeping after the alert and never attacks.
 */
using UnityEngine;

public class WallCamera : MonoBehaviour
{
    [SerializeField]private float rotationSpeed = 25f;
    [SerializeField] private float aRotation = 45f;
    [SerializeField] private float bRotation = 325f;
    [SerializeField] private float enemyDetectionTime = 5f;



    private Collider camCollider;
    private GameObject player;
    private GameObject camModel;
    [SerializeField] private bool canSeePlayer;
    /// <summary>
    /// Chooses which arc is swept, as traced in RotateCamera.
    /// </summary>
    [SerializeField] private bool startRight;
    private bool rotateRight;
    private float camY;
    /// <summary>
    /// Limits the sight ray to these layers, so objects on other layers neither block it nor count
    /// as the player.
    /// </summary>
    public LayerMask mask;
    /// <summary>
    /// Public, and refilled toward enemyDetectionTime whenever the player is out of sight before an
    /// alert.
    /// </summary>
    public float currentDetectionTime;

    private CharacterMovementScript cMS;

    // Start is called before the first frame update
    void Start()
    {
        camCollider = GetComponent<Collider>();
        player = GameObject.FindWithTag("EnemyAimTarget");
        camModel = transform.parent.gameObject;
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        currentDetectionTime = enemyDetectionTime;
    }

    // Update is called once per frame
    void Update()
    {
        RotateCamera();
        Detection();
    }

    private void RotateCamera()
    {
        // Read before this frame's turn, so the limits are tested against the previous angle.
        camY = camModel.transform.eulerAngles.y;
        float rotationX = rotationSpeed *  Time.deltaTime;
        if(rotateRight)
        {
            camModel.transform.Rotate(0, rotationX, 0);
        }
        else
        {
            camModel.transform.Rotate(0, -rotationX, 0);
        }

        if(startRight)
        {
            // With the defaults 45 and 325, a leftward turn from 0 wraps to about 359, falls to
            // 325 and turns right, then climbs back through 0 to 45, so the sweep covers the arc
            // through 0.
            if (camY >= aRotation && camY <= 180)
            {
                rotateRight = false;
            }
            else if (camY <= bRotation && camY > 180)
            {
                rotateRight = true;
            }
        }
        else
        {
            // Here the same limits bound the other arc: falling to 45 turns right and rising to
            // 325 turns left, so the sweep passes through 180.
            if(camY <= aRotation)
            {
                rotateRight = true;
            }
            else if(camY >= bRotation)
            {
                rotateRight = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
         if(other.CompareTag("Player"))
        {
            Vector3 lookAtPoint = (player.transform.position - camModel.transform.position).normalized;
            RaycastHit hit;

            if (Physics.Raycast(new Ray(camModel.transform.position, lookAtPoint), out hit, Mathf.Infinity,mask))
            {
                if (hit.collider.CompareTag("Player"))
                {
                    canSeePlayer = true;
                }
                else
                {
                    canSeePlayer = false;
                }           
            }
            else
            {
                canSeePlayer = false;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            canSeePlayer = false;
        }
    }

    private void Detection()
    {
        if (canSeePlayer && !cMS.BaseAlerted)
        {
            currentDetectionTime -= Time.deltaTime;
            if (currentDetectionTime <= 0)
            {
                cMS.BaseAlerted = true;
            }
        }
        else if (!canSeePlayer && currentDetectionTime < enemyDetectionTime && !cMS.BaseAlerted)
        {
            currentDetectionTime += Time.deltaTime;
        }
    }
}
