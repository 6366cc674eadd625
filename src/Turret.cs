/*
 * Sweeps a turret model back and forth, and while the player is seen, counts down a detection
 * timer that sets the shared BaseAlerted flag when it reaches zero. Once any source has raised
 * that flag, sweeping and detection stop. The turret then tracks the player whenever a ray reaches
 * them and fires hitscan shots at a fixed interval. Sight is refreshed only from trigger
 * callbacks, so canSeePlayer stays false while the player is outside this collider.
 */
using UnityEngine;

public class Turret : MonoBehaviour
{
    [SerializeField] private float rotationSpeed = 25f;
    [SerializeField] private float enemyDetectionTime = 5f;
    [SerializeField][Tooltip("Should be less than 180")] private float rotationA = 50f;
    [SerializeField] [Tooltip("Should be more than 180")] private float rotationB = 220f;
    [SerializeField] private float shootingRate = 1f;
    [SerializeField] private int bulletDamage = 5;

    private Collider camCollider;
    private GameObject player;
    private GameObject camModel;
    private bool canSeePlayer;
    private float currentDetectionTime;
    private bool rotateRight;
    private float currentShootingRate;
    public GameObject firePoint;
    private CharacterMovementScript cMS;
    // Start is called before the first frame update
    void Start()
    {
        
        camCollider = GetComponent<Collider>();
        // The aim target is the object tagged EnemyAimTarget, but hits count only on colliders
        // tagged Player.
        player = GameObject.FindWithTag("EnemyAimTarget");
        camModel = transform.parent.gameObject;
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        currentDetectionTime = enemyDetectionTime;
    }

    private void Update()
    {
        // BaseAlerted lives on the player's movement script, so one alert from any turret or wall
        // camera switches every turret into attack mode.
        if(!cMS.BaseAlerted)
        {
            Rotate();
            Detection();
        }    
        else
        {
            CheckIfShouldRotate();
            Shoot();
        }
    }

    private void Rotate()
    {
        float rotationX = rotationSpeed * Time.deltaTime;
        if(rotateRight)
        {
            camModel.transform.Rotate(0, rotationX, 0);
        }
        else
        {
            camModel.transform.Rotate(0, -rotationX, 0);
        }
        // eulerAngles.y lies between 0 and 360. Turning left from 0 wraps to about 359 and keeps
        // falling until it reaches rotationB, such as 220, then turns right back through 0 up to
        // rotationA, such as 50, so the sweep covers the arc through 0.
        float camY = camModel.transform.eulerAngles.y;
        if(camY >= rotationA && camY <= 180)
        {
            rotateRight = false;
        }
        else if(camY <= rotationB && camY > 180)
        {
            rotateRight = true;
        }
    }

    private void Detection()
    {
        if(canSeePlayer && !cMS.BaseAlerted)
        {
            // With enemyDetectionTime at 5, about 5 seconds of unbroken sight raise the alert, and
            // time out of sight refills the timer up to that value.
            currentDetectionTime -= Time.deltaTime;
            if(currentDetectionTime <= 0)
            {
                cMS.BaseAlerted = true;
            }   
        }
        else if(!canSeePlayer && currentDetectionTime < enemyDetectionTime && !cMS.BaseAlerted)
        {
            currentDetectionTime += Time.deltaTime;
        }
    }
    private void RotateModel()
    {
        Vector3 lookAtPoint = (player.transform.position - camModel.transform.position).normalized;
        // Turns the model so that its negative forward axis faces the target, at six times
        // rotationSpeed, which is 150 degrees per second by default.
        Quaternion targetRotation = Quaternion.LookRotation(-lookAtPoint);

        float rotationChange = rotationSpeed * 6 * Time.deltaTime;
        camModel.transform.rotation = Quaternion.RotateTowards(camModel.transform.rotation, targetRotation, rotationChange);
    }

    private void CheckIfShouldRotate()
    {
        Vector3 lookAtPoint = (player.transform.position - camModel.transform.position).normalized;
        RaycastHit hit;

        if (Physics.Raycast(new Ray(camModel.transform.position, lookAtPoint), out hit, Mathf.Infinity))
        {
            if(hit.collider.CompareTag("Player"))
            {
                RotateModel();
            }
        }
    }
    private void Shoot()
    {
        if(canSeePlayer)
        {
           // The counter starts at 0, so the turret fires on the first visible frame after the
           // alert, then once every shootingRate seconds.
           if(currentShootingRate <= 0)
            {
                FireBullet();
                currentShootingRate = shootingRate;
            }
           else
            {
                currentShootingRate -= Time.deltaTime;
            }
        }
    }

    private void FireBullet()
    {
        Vector3 directionToAim = (player.transform.position - firePoint.transform.position).normalized;
        Quaternion targetRotation = Quaternion.LookRotation(directionToAim);

        float rotationChange = rotationSpeed * Time.deltaTime;
        firePoint.transform.rotation = Quaternion.RotateTowards(firePoint.transform.rotation, targetRotation, rotationChange);

        // The ray aims straight at the target's position however far firePoint has turned, and
        // damage lands only if the first thing hit is tagged Player.
        if (Physics.Raycast(new Ray(firePoint.transform.position, player.transform.position - firePoint.transform.position), out RaycastHit hit))
        {
            if (hit.transform.CompareTag("Player"))
            {
                hit.transform.GetComponent<Health>().TakeDamage(bulletDamage);
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Vector3 lookAtPoint = (player.transform.position - camModel.transform.position).normalized;
            RaycastHit hit;

            if (Physics.Raycast(new Ray(camModel.transform.position, lookAtPoint), out hit, Mathf.Infinity))
            {
                canSeePlayer = hit.collider.CompareTag("Player");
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
}
