/*
 * Fits the main camera's visible width to the background sprite; for example, width 20 at
 * 1920×1080 gives size 5.625 before scaling.
 */
using UnityEngine;

public class ResolutionScript : MonoBehaviour
{
    [SerializeField] SpriteRenderer background;  

    void Start()
    {
        ChangeView();
    }

    public void ChangeView()
    {
        float exactOrthoSize = background.size.x * Screen.height / Screen.width * 0.5f;
        Camera.main.orthographicSize = exactOrthoSize * background.transform.localScale.x;       
    }
}
