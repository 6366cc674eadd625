/*
 * Runs the third-person camera and the player's shooting. Each frame TakeInput adds to yaw and
 * pitch from mouse and stick and decides whether the player is aiming. When free, TpsCamera orbits
 * a look target that depends on stance; when aiming, AimCamera eases toward an aim target and
 * turns the player and body. CameraCollision then pulls the camera in front of walls. While
 * aiming, the active weapon and crosshair show, and fire, reload and weapon switch input is read;
 * info holds the active weapon's GunInfo state.
 */
using TMPro;
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [Header("Camera Options")]
    public float distance = 3.0f;
    public float sensitivity = 2.0f;
    public float rotationSpeed = 500f;
    public float lampSpeed = 0.1f;
    /// <summary>
    /// Largest player-to-obstacle distance at which CameraCollision still pulls the camera in.
    /// </summary>
    public int maxCollisionDistance = 590;

    #region FOV Options
    [Header("Fov Options")]
    public float aimFov;
    public float tpsFov;
    #endregion

    /// <summary>
    /// Accumulated yaw (currentX) and pitch (currentY) in degrees; pitch is clamped to -40..50.
    /// </summary>
    private float currentX;
    private float currentY;
    [HideInInspector]
    public bool isAiming;
    public bool isUsingController;

    #region AimTargets
    [Header("Aim Camera Targets")]
    public Transform aimCamTarget;
    public Transform crouchAimCamTarget;
    public Transform crawlingAimCamTarget;

    [Header("Look Camera Targets")]
    public Transform lookCamTarget;
    public Transform crouchLookCamTarget;
    public Transform crawlLookCamTarget;
    #endregion

    #region Camera Collider
    [Header("Camera Collider")]
    private bool crouching;
    private bool crawling;
    public LayerMask collisionLayer; // LayerMask for walls
    public Renderer mat;
    /// <summary>
    /// Distance from the player to the last wall hit, or 0 when the view is clear; it also sets the
    /// dissolve value.
    /// </summary>
    private float hitDistance;
    #endregion

    #region Referances
    [Header("Referances")]
    private CharacterMovementScript characterMovementScript;
    private Transform playerTransform;
    private GameObject PlayerBody;
    private Camera cam;
    private AudioSource src;
    #endregion

    #region Shooting
    [Header("Shooting")]
    float currentShootingRate;

    public GameObject[] weapons;
    [HideInInspector]
    public int currentWeaponIndex;

    [HideInInspector]
    public bool infiniteAmmo;

    [HideInInspector]
    public GunInfo info;
    #endregion

    #region UI
    [Header("UI")]
    public GameObject crossHair;
    public TextMeshProUGUI bulletCounter;
    public UserInterface UI;
    #endregion

    [Header("Misc")]
    public bool forceAngle;
    public Vector3 forcedAngle;
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PlayerBody = GameObject.FindWithTag("PlayerBody");
        playerTransform = GameObject.FindWithTag("Player").transform;
        characterMovementScript = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        cam = GetComponent<Camera>();
        // info must be set before SwitchWeapon, which deactivates weapons[currentWeaponIndex] and
        // then activates and reads the same index again.
        info = weapons[currentWeaponIndex].GetComponent<GunInfo>();
        src = GetComponentInParent<AudioSource>();
        SwitchWeapon(currentWeaponIndex);
    }

    void Update()
    {
        // TakeInput runs first so aim state and stance are current for the camera steps, and
        // CameraCollision runs after them so it corrects the position they just set.
        TakeInput();
        TpsCamera();
        AimCamera();
        CameraCollision();
        UpdateUI();

        if (isAiming)
        {
            HandleAim();
        }
        else
        {
            HandleFree();
        }

        if (currentShootingRate > 0)
        {
            currentShootingRate -= Time.deltaTime;
        }
    }

    void UpdateUI()
    {
        // Shows reserve before magazine, e.g. 90/30.
        bulletCounter.SetText(info.totalAmmoCount.ToString() + "/" + info.ammoInMagazine.ToString());
    }

    void TakeInput()
    {
        currentX += Input.GetAxis("Mouse X") * sensitivity;
        currentY -= Input.GetAxis("Mouse Y") * sensitivity;
        
        // Mouse and left stick add to the same angles; the stick's vertical axis is added while
        // the mouse's is subtracted.
        currentX += Input.GetAxis("LeftStickX") * sensitivity;
        currentY += Input.GetAxis("LeftStickY") * sensitivity;
        

        currentY = Mathf.Clamp(currentY, -40f, 50f);

        if (isUsingController)
        {
            // Rounding turns the raw trigger value into -1, 0 or 1. Below -0.5 starts aiming,
            // between -0.5 and 0.5 stops it, and above 0.5 leaves it unchanged. This path never
            // changes fieldOfView.
            if (Mathf.Round(Input.GetAxisRaw("AimController"))< -0.9f)
            {
                isAiming = true;
            }
            if (Mathf.Round(Input.GetAxisRaw("AimController")) == 0)
            {
                isAiming = false;
            }

        }
        if (!isUsingController)
        {
            if (Input.GetButton("Aim"))
            {
                isAiming = true;

                if (info.hasScope)
                {
                    // Field of view is set on every frame the button is held and goes back to
                    // tpsFov on release.
                    cam.fieldOfView = info.scopeFOV;
                }
                else
                {
                    cam.fieldOfView = aimFov;
                }

            }
            if (Input.GetButtonUp("Aim"))
            {
                isAiming = false;
                cam.fieldOfView = tpsFov;
            }
        }
        crouching = characterMovementScript.isCrouching;
        crawling = characterMovementScript.isCrawling;
    }

    void TpsCamera()
    {
        if (!isAiming)
        {
            // The offset (0,0,-distance) is rotated by pitch and yaw. With distance 3, yaw 90 and
            // pitch 0 it becomes (-3,0,0), 3 units along -x from the target.
            Vector3 targetOffset = new Vector3(0.0f, 0.0f, -distance);
            Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
            if (!crouching && !crawling)
            {
                transform.position = lookCamTarget.position + rotation * targetOffset;
            }
            if(crouching && !crawling)
            {
                transform.position = crouchLookCamTarget.position + rotation * targetOffset;
            }
            if(crouching && crawling)
            {
                transform.position = crawlLookCamTarget.position + rotation * targetOffset;
            }
            // Always looks at the standing lookCamTarget, even when the position came from a
            // crouch or crawl target.
            transform.LookAt(lookCamTarget.position);

            if (playerTransform != null && characterMovementScript.isMoving)
            {
                // While moving, the player's yaw turns toward the camera's yaw at up to
                // rotationSpeed degrees per second, and the player keeps its own x and z angles.
                Quaternion targetRotation = Quaternion.LookRotation(transform.forward);
                targetRotation.eulerAngles = new Vector3(playerTransform.eulerAngles.x, targetRotation.eulerAngles.y, playerTransform.eulerAngles.z);
                playerTransform.rotation = Quaternion.RotateTowards(playerTransform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
            }
        }
    }

    void AimCamera()
    {
        if (isAiming)
        {
            if (!crouching && !crawling)
            {
                // Lerp by lampSpeed per frame closes that fraction of the remaining gap, so 0.1
                // moves 10% closer each frame.
                transform.position = Vector3.Lerp(transform.position, aimCamTarget.position, lampSpeed);
            }
            if (crouching && !crawling)
            {
                transform.position = Vector3.Lerp(transform.position, crouchAimCamTarget.position, lampSpeed);
            }
            if (crouching && crawling)
            {
                transform.position = Vector3.Lerp(transform.position, crawlingAimCamTarget.position, lampSpeed);
            }
            transform.rotation = Quaternion.Lerp(transform.rotation, aimCamTarget.rotation, lampSpeed);
            // The camera eases toward aimCamTarget's rotation from before this line, so a new
            // pitch is followed one frame later.
            aimCamTarget.rotation = Quaternion.Euler(currentY, playerTransform.eulerAngles.y, 0);
            // The player's yaw is set straight from currentX, and the body copies the camera's
            // yaw.
            playerTransform.rotation = Quaternion.Euler(0, currentX, 0);
            float bodyTarget = transform.eulerAngles.y;
            PlayerBody.transform.rotation = Quaternion.Euler(0f, bodyTarget, 0f);

        }
    }

    void HandleFree()
    {
        // Weapons are only visible while aiming.
        weapons[currentWeaponIndex].SetActive(false);
        crossHair.SetActive(false);
    }

    void HandleAim()
    {
        crossHair.SetActive(true);
        weapons[currentWeaponIndex].SetActive(true);
        // Fire, reload and weapon switch input is only read while aiming.
        HandleInput();
        HandleCross();
    }

    void HandleInput()
    {
        // Semi-auto fires once per press and sets no cooldown; full-auto fires while held, at most
        // once per shootingRate seconds.
        if (!info.shootingMod && Input.GetButtonDown("Fire1") && CanShoot())
        {
            ShootRay();
        }
        if (info.shootingMod && Input.GetButton("Fire1") && CanShoot())
        {
            ShootRay();
            currentShootingRate = info.shootingRate;

        }
        if (Input.GetButtonDown("Reload") && CanReload())
        {
            Reload();
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Scrolling cycles with wrap-around: with 3 weapons, scrolling down from index 0 gives
            // (0 - 1 + 3) % 3 = 2.
            SwitchWeapon((currentWeaponIndex + 1) % weapons.Length);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            SwitchWeapon((currentWeaponIndex - 1 + weapons.Length) % weapons.Length);
        }
    }

    void HandleCross()
    {
        Ray ray = new Ray(transform.position, transform.forward);
        // onTarget is true only when the first non-trigger collisionLayer hit within 100 units is
        // tagged Enemy, Bullet, EnemyPart or Player.
        if (Physics.Raycast(ray, out RaycastHit hit, 100f, collisionLayer, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.CompareTag("Enemy") || hit.transform.CompareTag("Bullet") || hit.transform.CompareTag("EnemyPart") || hit.transform.CompareTag("Player"))
            {
                UI.onTarget = true;
            }
            else
            {
                UI.onTarget = false;
            }

        }
        else
        {
            UI.onTarget = false;
        }
    }

    bool CanShoot()
    {
        return (info.ammoInMagazine > 0 && currentShootingRate <= 0);
    }

    bool CanReload()
    {
        // Allowed when the magazine is not full and reserve ammo remains.
        return (info.ammoInMagazine != info.magazineSize && info.totalAmmoCount > 0);
    }

    void Reload()
    {
        // Moves as much as fits from reserve. A 30-round magazine holding 12 with 10 in reserve
        // gives needed 18 and loaded 10, leaving reserve 0 and magazine 22.
        int needed = Mathf.Max(0, info.magazineSize - info.ammoInMagazine);
        int loaded = Mathf.Min(needed, info.totalAmmoCount);
        info.totalAmmoCount -= loaded;
        info.ammoInMagazine += loaded;
    }

    void ShootRay()
    {
        if (!infiniteAmmo)
        {
            info.ammoInMagazine--;
        }


        // Damage and push come from this camera ray, limited to 100 units on collisionLayer,
        // separate from the spawned bullet object.
        Ray ray = new Ray(cam.transform.position, cam.transform.forward);

        // Instantiate a bullet
        GameObject bulletInstance = Instantiate(info.bulletPrefab, info.firePoint.position, transform.rotation);
        Rigidbody bulletRigidbody = bulletInstance.GetComponent<Rigidbody>();

        // Destroy the bullet after a certain time
        Destroy(bulletInstance, 2f);

        // Apply velocity to the bullet
        bulletRigidbody.AddForce(transform.forward * info.BulletSpeed, ForceMode.VelocityChange);

        if (Physics.Raycast(ray, out RaycastHit hit, 100f, collisionLayer, QueryTriggerInteraction.Ignore))
        {

            if (hit.transform.CompareTag("Enemy") || hit.transform.CompareTag("EnemyPart"))
            {
                // EnemyHealth is taken from the hit object, or else from its parent or one of the
                // parent's ancestors.
                if(hit.transform.GetComponent<EnemyHealth>() != null)
                {
                    hit.transform.GetComponent<EnemyHealth>().TakeDamage(info.BulletDamage);
                }
                else
                {
                    hit.transform.parent.GetComponentInParent<EnemyHealth>().TakeDamage(info.BulletDamage);
                }
            }

            Rigidbody rb = hit.collider.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Hit rigidbodies are pushed with BulletForce along the line from the camera to
                // the hit point.
                Vector3 forceDirection = hit.point - transform.position;
                rb.AddForce(forceDirection.normalized * info.BulletForce);
            }
        }

        src.PlayOneShot(info.shotSound1);
    }

    void SwitchWeapon(int index)
    {
        // The old weapon is deactivated before the new one is activated, so passing the current
        // index leaves it active.
        weapons[currentWeaponIndex].SetActive(false);

        weapons[index].SetActive(true);
        currentWeaponIndex = index;
        info = weapons[currentWeaponIndex].GetComponent<GunInfo>();
    }

    void CameraCollision()
    {
        // The ray runs from the player toward the camera and stops at the camera's distance.
        Vector3 direction = transform.position - playerTransform.position;
        float targetDistance = direction.magnitude;

        if (Physics.Raycast(playerTransform.position, direction.normalized, out RaycastHit hit, targetDistance, collisionLayer, QueryTriggerInteraction.Ignore))
        {
            hitDistance = Vector3.Distance(playerTransform.position, hit.point);
            if (hit.collider != null && !isAiming && !hit.collider.gameObject.CompareTag("Hostage") && hitDistance <= maxCollisionDistance)
            {
                // The camera is placed at the hit point, moved 0.1 units further along that
                // direction in x and z, and raised 0.5.
                transform.position = new Vector3(hit.point.x + direction.normalized.x*.1f, hit.point.y + 0.5f, hit.point.z + direction.normalized.z * .1f);

                if (mat != null)
                {
                    // Dissolve amount is 0.9 minus the hit distance: a wall 0.5 units away gives
                    // 0.4 and one 2 units away gives -1.1. With no hit it is set to -0.1.
                    mat.material.SetFloat("_DissolveAmount", -hitDistance + .9f);

                }
                else
                {
                    Debug.Log("Add material to player");
                }
            }

        }
        else
        {
            hitDistance = 0;
            if (mat != null)
            {
                mat.material.SetFloat("_DissolveAmount", -.1f);
            }
        }
    }

}
