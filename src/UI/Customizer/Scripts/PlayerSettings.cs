/*
 * One player's saved choices. brainIndex points into BrainDB.BrainDatas and the other indices
 * point into SpriteDB.SpriteSets. Enabled starts true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/PlayerSettings")]
public class PlayerSettings : ScriptableObject
{
    public int brainIndex;
    public int setIndex;
    public int hatSetIndex;
    public int hairSetIndex;
    public int headSetIndex;
    public int eyesSetIndex;
    public int noseSetIndex;
    public int mouthSetIndex;
    public int armsSetIndex;
    public int legsSetIndex;
    public bool Enabled = true;
}
