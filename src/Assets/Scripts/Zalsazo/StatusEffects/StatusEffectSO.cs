/*
 * Base for effect assets. Each asset holds a sprite, an effect kind, a visual impact kind and a
 * tier, and its subclass implements ApplyEffect on a target Transform, reading components from
 * that Transform's root.
 */
using UnityEngine;

public enum EffectType
{
    None,
    Invulnerability,
    TimedStun,
    AirStun,
    Root,
    DoT,
    HealthUpdate,
    LivesUpdate,
    SpeedModifier
}

public enum Impact
{
    None,
    Slide,
    Spark,
    Explode,
    Bleed,
    RootRender
}

public abstract class StatusEffectSO : ScriptableObject
{
    [SerializeField]
    private Sprite sprite;
    [SerializeField]
    EffectType effectType;
    [SerializeField]
    Impact impact;
    [SerializeField]
    float effectTier;

    public Sprite Sprite { get { return sprite; } }
    public EffectType EffectType { get { return effectType; } }
    public Impact Impact { get { return impact; } }
    public float EffectTier { get { return effectTier; } }

    /// <summary>
    /// Implementations call target.root.GetComponent, so the target can be any child of the
    /// character.
    /// </summary>
    public abstract void ApplyEffect(Transform target);
}
