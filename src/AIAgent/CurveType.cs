/// <summary>
/// The curve shapes a Consideration can use to turn its input into a score.
/// </summary>
public enum CurveType
{
    Linear,
    Logistic,
    Sine
}
