/*
 * Jump ability settings: a jump force, a maximum jump charge count and a DoubleJumpEC value, on
 * top of the inherited cooldown and energy cost.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Movement/Jump")]
public class JumpSO : AbilitySO
{
    [SerializeField] float doubleJumpEC;
    [SerializeField] float jumpForce;
    [SerializeField] int maxJumpCharges;

    public float DoubleJumpEC => doubleJumpEC;
    public float JumpForce => jumpForce;
    public int MaxJumpCharges => maxJumpCharges;
}
