/// <summary>
/// Sprite slots, with hands and legs split into left and right.
/// </summary>
public enum SpriteType
{
    Hat,
    Hair,
    Head,
    Eyes,
    Nose,
    Mouth,
    LHand,
    RHand,
    LLeg,
    RLeg
}
