/*
 * Loads a named scene through Unity's SceneManager, replacing the current one.
 */
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    public static void LoadSceneFromName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
