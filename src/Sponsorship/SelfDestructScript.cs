/*
 * Lets other code destroy this object after a delay given in seconds.
 */
using UnityEngine;

public class SelfDestructScript : MonoBehaviour
{
    public void SelfDescruct(float delay)
    {
        Destroy(this.gameObject, delay);
    }
}
