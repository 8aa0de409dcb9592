/*
 * Pressing Escape asks the assigned SceneTransitioner to go to scene 2.
 */
using UnityEngine;


public class GoBackToMenuSript : MonoBehaviour 
{
    [SerializeField] SceneTransitioner sceneTransitioner;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {

            sceneTransitioner.GoToScene(2);
        }        
    }
}
