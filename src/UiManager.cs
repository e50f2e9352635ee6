/*
 * Hides the game-over panel at start and shows it when the game-over channel fires. The public
 * restart handler hides the panel, then raises the restart channel.
 */
using Codex.Events.Channels;
using UnityEngine;

public class UiManager : MonoBehaviour
{
    [SerializeField] private GameObject gameOverPanel;
    [SerializeField] private VoidEventChannelSO onRestart;
    [SerializeField] private VoidEventChannelSO onGameOver;

    private void Start()
    {
        HideGameOver();
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled manager does not show the panel.
        onGameOver.OnEventRaised += ShowGameOver;
    }

    private void OnDisable()
    {
        onGameOver.OnEventRaised -= ShowGameOver;
    }

    private void ShowGameOver() => gameOverPanel.SetActive(true);
    private void HideGameOver() => gameOverPanel.SetActive(false);

    public void OnRestartPressed() => Restart();

    private void Restart()
    {
        HideGameOver();
        onRestart.RaiseEvent();
    }
}
