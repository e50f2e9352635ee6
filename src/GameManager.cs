/*
 * Keeps the lives counter and the playing flag. Lives are set to startingLives in Start and again
 * on the first Update after start or restart, which also switches play on. Lost-life events count
 * lives down until they reach zero. Restart events reload the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Codex.Variables;
using Codex.Events.Channels;

// Handle lives and game state
public class GameManager : MonoBehaviour
{
    [SerializeField] private IntVariableSO lives;
    [SerializeField] private int startingLives = 3;
    [SerializeField] private BoolVariableSO isPlaying;
    [SerializeField] private VoidEventChannelSO onLostLife;
    [SerializeField] private VoidEventChannelSO onRestart;
    [SerializeField] private VoidEventChannelSO onGameOver;

    // private
    private bool isInitialized;

    void OnEnable()
    {
        onLostLife.OnEventRaised += LoseLife;
        onRestart.OnEventRaised += Restart;
    }

    void OnDisable()
    {
        onLostLife.OnEventRaised -= LoseLife;
        onRestart.OnEventRaised -= Restart;
    }

    public void Start()
    {
        lives.SetValue(startingLives);
    }

    public void Update()
    {
        if (!isInitialized)
        {
            lives.SetValue(startingLives);
            isInitialized = true;

            isPlaying.SetValue(true);
        }
    }

    private void LoseLife()
    {
        // Once lives reach zero, further lost-life events are ignored, so game over is raised
        // once. For example, lives 1 goes to 0 and raises game over, and a later event returns
        // here.
        if (lives.Value <= 0)
        {
            return;
        }

        lives.Add(-1);

        if (lives.Value <= 0)
        {
            isPlaying.SetValue(false);
            onGameOver.RaiseEvent();
        }
    }

    private void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        // Makes the next Update reset lives and set isPlaying to true again.
        isInitialized = false;
    }
}
