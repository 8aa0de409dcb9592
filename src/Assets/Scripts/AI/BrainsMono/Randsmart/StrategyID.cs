/// <summary>
/// The strategies Randsmart draws from, in the order of its three genes.
/// </summary>
public enum StrategyID
{
    Aggressive,
    Defensive,
    Greedy
}
