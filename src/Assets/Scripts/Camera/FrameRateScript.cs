/*
 * F1 cycles the vSync count through 0 to 4 and F2 cycles the target frame rate through 15, 30 and
 * 60; both settings are applied every frame.
 */
using UnityEngine;

public class FrameRateScript : MonoBehaviour
{
    [SerializeField][Range(0,4)] int vSyncCount;
    [SerializeField][Range(1,60)] int frameRate;

    int[] vSyncArray = new int[] { 0, 1, 2, 3, 4 };
    int[] frameArray = new int[] { 15, 30, 60 };

    int i;
    int j;

   

    void Start()
    {
        // Start replaces any Inspector values.
        vSyncCount = 0;
        frameRate = 60;
        i = 0;
        j = 0;
    }


    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F1))
        {
            // The wrap check runs before indexing, so the first press picks index 0, and the
            // fourth F2 press gives 15 again.
            if(i == vSyncArray.Length)
            {
                i = 0;
            }
            vSyncCount = vSyncArray[i];
            i++;
        }

        if(Input.GetKeyDown(KeyCode.F2))
        {
            if(j == frameArray.Length)
            {
                j = 0;
            }
            frameRate = frameArray[j];
            j++;
        }

        QualitySettings.vSyncCount = vSyncCount;
        Application.targetFrameRate = frameRate;
    }


}
