/// <summary>
/// Two sprite sets, with Default as the enum's zero value.
/// </summary>
public enum SpriteSetID
{
    Default,
    Alternative
}
