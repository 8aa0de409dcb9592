/// <summary>
/// Consideration base whose target is a GlobeScript, judged by the status effect it carries.
/// </summary>
public abstract class PowerupConsideration : Consideration2<GlobeScript>
{

}
