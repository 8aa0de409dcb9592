/*
 * Base for the ability assets, holding the cooldown and energy cost that subclasses and callers
 * read through getters.
 */
using UnityEngine;

public abstract class AbilitySO : ScriptableObject
{
    [SerializeField] protected float cooldown;
    [SerializeField] protected float energyCost;

    public float CoolDown => cooldown;
    public float EnergyCost => energyCost;
}
