/*
 * Plain class holding only empty Start and Update methods.
 */
using UnityEngine;

public class MeleeWeapon
{
    void Start()
    {

    }

    
    void Update()
    {
        
    }
}
