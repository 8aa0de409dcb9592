/*
 * Air attack ability settings: a maximum charge count added to the shared cooldown and energy
 * cost.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Combat/AirAttack")]
public class AirAttackSO : AbilitySO
{
    [SerializeField] float maxCharges;

    public float MaxCharges => maxCharges;
}
