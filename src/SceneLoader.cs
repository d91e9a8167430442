/*
 * Loads the scene named in nameScene, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string nameScene;
    public void LoadScene()
    {
        SceneManager.LoadScene(nameScene);
    }
}
