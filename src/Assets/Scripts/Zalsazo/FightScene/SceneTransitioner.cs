/*
 * Moves between scenes by build index: one step forward, one step back, or straight to a given
 * index. Stepping back from index 0 quits the application instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "MyScriptableObjects/SceneFlow/SceneTransitioner")]
public class SceneTransitioner : ScriptableObject
{
    public void NextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void PreviousScene()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        scene--;
        if (scene < 0)
        {
            Application.Quit();
            return;
        }

        SceneManager.LoadScene(scene);
    }

    public void GoToScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

}
