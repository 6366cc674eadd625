/*
 * Lets the player climb a ladder. Entering the trigger blocks diving, holding Jump inside hands
 * control to this script, and leaving restores the movement script.
 */
using UnityEngine;

public class ladderScript : MonoBehaviour
{
  


    private CharacterMovementScript playerScript;
    public float climbSpeed = 3f;
    public bool isLadderClimbing;
    private GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
       Player = GameObject.FindWithTag("Player");
       playerScript = Player.GetComponent<CharacterMovementScript>();
    }

    private void OnTriggerEnter(Collider other)
   
    {

        if (other.gameObject.tag == "Player")
        {
            playerScript.canDive = false;
        }
    }

    

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player" && Input.GetButton("Jump") && !isLadderClimbing)
        {
          
            isLadderClimbing = true;
            // Disabling the movement script stops its Update, so only this script moves the player
            // while climbing, and isMoving is cleared as well.
            playerScript.enabled = false;
            playerScript.isMoving = false;
        }

        if (other.gameObject.tag == "Player")
        {
            Debug.Log("What");
        }
    }

    // Update is called once per frame
    void Update()
    {
        float verticalAxis = Input.GetAxis("Vertical");
        if (isLadderClimbing)
        {
            Vector3 currentPosition = Player.transform.position;
            // Vertical input moves the player straight up or down; at input 1, climbSpeed 3 and 60
            // frames per second, that is 0.05 units per frame.
            currentPosition.y += verticalAxis * climbSpeed * Time.deltaTime;
            Player.transform.position = currentPosition; 
        }
     }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            
            isLadderClimbing = false;
            playerScript.enabled = true;
            playerScript.canDive = true;
        }
    }

  
}
