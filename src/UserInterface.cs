/*
 * Each frame tints the crosshair by onTarget and shows a detection arrow while GM's lowest
 * detection is under 4.9 and the base isn't alerted, fading it and pointing it toward GM's lowest
 * enemy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UserInterface : MonoBehaviour
{
    [Header("Crosshair")]
    public GameObject C_Dot;
    public bool onTarget;
    public Color32 hit, noHit;

    [Header("Detection")]
    public GameObject detectionMeter;
    public GameManager GM;
    public GameObject cam, cMS;

    void Update()
    {
        Crosshair();
        Detection();
    }
    void Crosshair()
    {
        C_Dot.GetComponent<Image>().color = onTarget ? hit : noHit;
    }
    void Detection()
    {
        if (GM.lowestDetection < 4.9 && cMS.GetComponent<CharacterMovementScript>().BaseAlerted == false)
        {
            detectionMeter.SetActive(true);

            // Alpha falls as detection rises: 0 gives 255, 2 gives 153, 4.9 gives about 5.
            detectionMeter.GetComponent<Image>().color = new Color32(255, 255, 255, (byte)(255 - GM.lowestDetection * 51));

            Vector3 dirToEnemy = GM.lowestEnemy.transform.position - cam.transform.position;
            // Zeroing height keeps camera pitch from tilting the arrow.
            dirToEnemy.y = 0;
            dirToEnemy.Normalize();
            float angle = Vector3.SignedAngle(cam.transform.forward, dirToEnemy, Vector3.up);
            // Negated because positive Z turns UI counterclockwise, while this angle is positive
            // for enemies to the right.
            detectionMeter.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -angle);
        }
        else
        {
            detectionMeter.SetActive(false);
        }
    }
}
