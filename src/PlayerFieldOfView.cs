/*
 * Every 0.2 seconds rebuilds availableCovers from all objects tagged coverTag. A cover is kept
 * only when the ray from this object toward it is not first stopped by a cover-tagged collider.
 * The first fill after the initial wait adds every tagged object, but the next check clears that
 * list before refilling it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFieldOfView : MonoBehaviour
{
    public string coverTag = "Cover";
    public List<GameObject> availableCovers;
    void Start()
    {
        availableCovers = new List<GameObject>();

        StartCoroutine(FOVRoutine());
    }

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

            // Any cover-tagged first hit leaves the cover out, including a hit on the target
            // itself; a miss or a non-cover blocker keeps it.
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
}
