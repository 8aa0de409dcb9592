/// <summary>
/// Pairs a StrategyID with a chance, both set only in the constructor; value starts at zero and
/// stays writable.
/// </summary>
[System.Serializable]
public struct Strategy
{
    public readonly StrategyID id;
    public readonly float chance;
    public float value;

    public Strategy(StrategyID id , float chance)
    {
        this.id = id;
        this.chance = chance;
        value = 0f;
    }
}
