/*
 * Move ability asset with no settings of its own, carrying only the inherited cooldown and energy
 * cost.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Movement/Move")]
public class MoveSO : AbilitySO
{
}
