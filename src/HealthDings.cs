/*
 * Drains health over time, subtracts asteroid damage, adds note bonuses and shows the value in a
 * text label. When health reaches zero it turns on the game-over screen. While either end screen
 * is active, a seven-second countdown runs and then the Start scene loads.
 */
using TMPro;
using UnityEngine;

public class HealthDings : MonoBehaviour
{
    public int CurrentHealth = 50;
    public float LostHealthPerSecond = 10;
    public float AsteroidDamage = 10;

    public TextMeshProUGUI Text;

    public GameObject GameOverSCreen;
    public GameObject WinScreen;

    public static HealthDings Instance;

    private float timeTillMainMenu = 7;

    private float pendingHealthLoss;

    private void Start()
    {
        Instance = this;
    }

    private void Update()
    {
        // Fractional loss carries over between frames. At 10 per second and 60 fps, about 0.167
        // builds up per frame, so one whole point is removed roughly every sixth frame.
        pendingHealthLoss += LostHealthPerSecond * Time.deltaTime;
        int lostHealth = (int)pendingHealthLoss;
        pendingHealthLoss -= lostHealth;
        CurrentHealth -= lostHealth;

        if (CurrentHealth <= 0)
        {
            GameLost();
        }

        Text.text = "Health: " + CurrentHealth;

        if(GameOverSCreen.activeSelf || WinScreen.activeSelf)
        {
            timeTillMainMenu -= Time.deltaTime;
            if(timeTillMainMenu <= 0)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            }
        }
    }

    private void GameLost()
    {
        GameOverSCreen.SetActive(true);
    }

    public void NoteBonus(float bonus)
    {
        CurrentHealth += (int)bonus;
    }

    public void AssHit()
    {
        CurrentHealth -= (int)AsteroidDamage;

        if (CurrentHealth <= 0)
        {
            GameLost();
        }
    }

    public void GameWon()
    {
        WinScreen.SetActive(true);
    }
}
