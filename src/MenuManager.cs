/*
 * Loads the scene named Game when OnGoPressed is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public void OnGoPressed()
    {
        SceneManager.LoadScene("Game");
    }
}
