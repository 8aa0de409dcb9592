using UnityEngine;

/// <summary>
/// Use to customize and add new abilities to the dash ability
/// he configuration file to allow you to adjust variables as you please
/// </summary>
[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Combat/AirDash")]
public class AirDashSO : AbilitySO
{
    [Range(0f,3f)]                                  //the range is for the editor
    [SerializeField] float dashForce;
    /// <summary>
    /// The charge count has no slider, so nothing limits it, not even to zero or above.
    /// </summary>
    [SerializeField] int maxDashCharges;
    [Range(0f,1f)]
    [SerializeField] float dashDuration;

    public float DashForce => dashForce;
    public int MaxDashCharges => maxDashCharges;
    public float DashDuration => dashDuration;

}
