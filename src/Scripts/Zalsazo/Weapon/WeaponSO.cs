/*
 * Base weapon data asset holding combat numbers, attached effects, hand placement, animator
 * controllers, audio and a particle switch. Each value is a serialized private field set in the
 * inspector and exposed only through a getter, so other code cannot change it through the
 * property.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/Weapons/BaseData")]
public class WeaponSO : ScriptableObject
{
    [SerializeField]
    private float damage;
    public float Damage { get { return damage; } }

    [SerializeField]
    private float attackSpeed;
    public float AttackSpeed { get { return attackSpeed; } }

    [SerializeField]
    private float weaponRange;
    public float WeaponRange { get { return weaponRange; } }

    [SerializeField]
    private float weaponCharges;
    public float WeaponCharges { get { return weaponCharges; } }

    /// <summary>
    /// Holds a reference to an asset, so every weapon pointing at the same KnockbackSO shares it.
    /// </summary>
    [SerializeField]
    private KnockbackSO knockbackData;
    public KnockbackSO KnockbackData { get { return knockbackData; } }

    /// <summary>
    /// Each entry is a StatusEffectSO, whose ApplyEffect takes a target Transform and works on
    /// components at its root.
    /// </summary>
    [SerializeField]
    private StatusEffectSO[] statusEffects;
    public StatusEffectSO[] StatusEffects { get { return statusEffects; } }

    [SerializeField]
    private int tier;
    public int Tier { get { return tier; } }

    [SerializeField]
    private Vector3 handPos;
    public Vector3 HandPos { get { return handPos; } }

    [SerializeField]
    private Vector3 handRot;
    public Vector3 HandRot { get { return handRot; } }

    [SerializeField]
    private RuntimeAnimatorController overrideAnimator;
    public RuntimeAnimatorController OverrideAnimator { get { return overrideAnimator; } }

    [SerializeField]
    private RuntimeAnimatorController defaultAnimator;
    public RuntimeAnimatorController DefaultAnimator { get { return defaultAnimator; } }

    [SerializeField]
    private AudioClip[] audioClips;
    public AudioClip[] AudioClips { get { return audioClips; } }

    [SerializeField]
    private bool particlesDisabled;
    public bool ParticlesDisabled { get { return particlesDisabled; } }

}
