/*
 * Holds per-weapon settings that PlayerCamera reads and changes: fire mode and rate, ammo counts
 * it decrements and refills, damage, bullet prefab and scope field of view.
 */
using UnityEngine;

public class GunInfo : MonoBehaviour
{
    [Tooltip("True is full auto. False is semi auto")]
    public bool shootingMod = false;
    public bool hasScope;

    public float shootingRate;

    public int totalAmmoCount;

    public Transform firePoint;

    public int magazineSize;
    public int ammoInMagazine;

    public int BulletDamage;

    public float BulletForce;
    public float BulletSpeed;
    public GameObject bulletPrefab;

    public AudioClip shotSound1;

    public float scopeFOV = 60f;
}
