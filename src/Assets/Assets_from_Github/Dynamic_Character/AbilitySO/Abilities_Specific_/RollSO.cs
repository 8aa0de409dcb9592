/*
 * Roll ability asset holding a single roll force beside the inherited cooldown and energy cost.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Movement/Roll")]
public class RollSO : AbilitySO
{
    
    [SerializeField] private float rollForce;

    public float RollForce => rollForce;

}
