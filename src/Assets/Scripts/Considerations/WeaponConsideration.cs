/// <summary>
/// Consideration base whose target is a Weapon, scored from its data and charges.
/// </summary>
public abstract class WeaponConsideration : Consideration2<Weapon>
{

}
