/// <summary>
/// Consideration base whose target is a player, read through its PlayerInfo.
/// </summary>
public abstract class PlayerConsideration : Consideration2<PlayerInfo>
{

}
