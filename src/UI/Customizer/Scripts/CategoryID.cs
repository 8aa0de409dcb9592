/// <summary>
/// Names ten categories; unlike SpriteType, it adds Preset and Brain and has single Arms and Legs
/// entries.
/// </summary>
public enum CategoryID
{
    Hat,
    Hair,
    Head,
    Eyes,
    Nose,
    Mouth,
    Arms,
    Legs,
    Preset,
    Brain
}
