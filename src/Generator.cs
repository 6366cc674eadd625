/*
 * While the player stands in its trigger holding E, deactivates every security object, colours the
 * box red and raises the manager's BaseAlertTime to 10.
 */
using UnityEngine;

public class Generator : MonoBehaviour
{
    public GameObject[] securityObjects;
    private GameManager manager;
    public GameObject box;

    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.FindWithTag("Manager").GetComponent<GameManager>();    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            // GetKey repeats this on every physics step while the key stays held, and each repeat
            // changes nothing further.
            if(Input.GetKey(KeyCode.E))
            {
                for (int i = 0; i < securityObjects.Length; i++)
                {
                     securityObjects[i].SetActive(false);
                }
                Debug.Log("Generator Disabled!!!");
                box.GetComponent<Renderer>().material.color = Color.red;
                manager.BaseAlertTime = 10f;
            }
                       
        }
    }
}
