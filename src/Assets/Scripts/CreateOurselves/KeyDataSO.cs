/*
 * ScriptableObject asset, created from the MyScriptableObjects/Config/KeyData menu, that holds the
 * Input key names for one player's seven actions. The properties expose them read-only, and Player
 * passes these strings to Input.GetKey and Input.GetKeyDown.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Config/KeyData")]
public class KeyDataSO : ScriptableObject
{
    [SerializeField] private string left;
    [SerializeField] private string right;
    [SerializeField] private string jump;
    [SerializeField] private string duck;
    [SerializeField] private string punch;
    [SerializeField] private string kick;
    [SerializeField] private string drop;

    public string Left { get { return left; } }
    public string Right { get { return right; } }
    public string Jump { get { return jump; } }
    public string Duck { get { return duck; } }
    public string Punch { get { return punch; } }
    public string Kick { get { return kick; } }
    public string Drop { get { return drop; } }
}
