/*
 * Stomp ability settings: a stomp force kept between 0 and 25 in the Inspector and a maximum stomp
 * charge count.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Combat/Stomp")]
public class StompSO : AbilitySO
{
    [SerializeField][Range(0f, 25f)] float stompForce;
    [SerializeField] int maxStompCharges;

    public float StompForce => stompForce;
    public int MaxStompCharges => maxStompCharges;
}
