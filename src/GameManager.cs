/*
 * Runs the menus and scene loads, and each frame recounts enemy-tagged objects to find which enemy
 * detector is furthest into its countdown. lowestDetection holds that smallest time, with 5
 * meaning no enemy is detecting, and lowestEnemy holds the enemy it belongs to. Escape outside the
 * editor and the menu buttons all end up in MainMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public float BaseAlertTime = 5f;
    public GameObject MissionsMenuPanel;
    public GameObject MainMenuPanel;
    public GameObject OptionsMenuPanel;
    public int EnemyCount;
    public List<GameObject> enemiesDetecting = new List<GameObject>();
    public float lowestDetection = 5f;
    public GameObject player;
    public Health playerHealth;
    public GameObject lowestEnemy;

    void Start()
    {
        // Zero turns off vertical sync, so the frame rate is not tied to the display's refresh
        // rate.
        QualitySettings.vSyncCount = 0;
        player = GameObject.FindWithTag("Player");
        playerHealth = player.GetComponent<Health>();
    }


    // Update is called once per frame
    void Update()
    {
        CheckQuit();
        EnemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
        EnemyDetectionAnimationLogic();
    }

    void CheckQuit()
    {
        if(!Application.isEditor)
        {
            // GetKey is true on every frame the key is held, so MainMenu is called again and again
            // until the key is released.
            if (Input.GetKey("escape"))
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                MainMenu();
            }
        }
    }

    void EnemyDetectionAnimationLogic()
    {
        if (EnemyCount > 0)
        {
            var enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (var enemy in enemies)
            {
                var currentEnemyDetector = enemy.GetComponent<EnemyDetector>();
                // A detector below 5 counts as detecting. At 5 or above, the enemy is dropped from
                // enemiesDetecting, and Remove does nothing if it was never added.
                if (currentEnemyDetector.currentDetectionTime < 5f)
                {
                    if (!enemiesDetecting.Contains(enemy))
                    {
                        enemiesDetecting.Add(enemy);
                    }
                    // Example: with detectors at 3.2 and 4.0 and lowestDetection at 5, the result
                    // is 3.2, and lowestEnemy becomes the first enemy.
                    if (currentEnemyDetector.currentDetectionTime < lowestDetection)
                    {
                        lowestDetection = currentEnemyDetector.currentDetectionTime;
                        lowestEnemy = enemy;
                    }
                }
                else
                {
                    enemiesDetecting.Remove(enemy);
                }
            }
            if (lowestEnemy != null)
            {
                // Replaces the minimum with lowestEnemy's live value. Above 4.95 it snaps to 5, so
                // a countdown that has almost fully recovered reads as idle.
                lowestDetection = lowestEnemy.GetComponent<EnemyDetector>().currentDetectionTime;
                if (lowestEnemy.GetComponent<EnemyDetector>().currentDetectionTime > 4.95f)
                {
                    lowestDetection = 5f;
                }
            }
    
            
            if (lowestEnemy == null)
            {
                lowestDetection = 5f;
            }
        }
        else
        {
            lowestDetection = 5f;
        }
    }
    public void MainMenu()
    {
        // Loads scene build index 0; Mission0 and Mission1 load indices 1 and 2.
        SceneManager.LoadScene(0);
        MainMenuPanel.SetActive(true);
        MissionsMenuPanel.SetActive(false);
        OptionsMenuPanel.SetActive(false);
    }

    public void MissionsMenu()
    {
        MainMenuPanel.SetActive(false);
        MissionsMenuPanel.SetActive(true);
        OptionsMenuPanel.SetActive(false);
    }

    public void OptionsMenu()
    {
        MainMenuPanel.SetActive(false);
        MissionsMenuPanel.SetActive(false);
        OptionsMenuPanel.SetActive(true);
    }

    public void Mission0()
    {
        SceneManager.LoadScene(1);
    }

    public void Mission1()
    {
        SceneManager.LoadScene(2);
    }
    
    public void Quit()
    {
        Application.Quit();
    }
}
