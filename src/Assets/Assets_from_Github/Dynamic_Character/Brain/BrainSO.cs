/*
 * Base for swappable character brains; a brain asset acts on a character's movement and combat
 * whenever FakeUpdate is called.
 */
using UnityEngine;
public abstract class BrainSO : ScriptableObject
{
    public abstract void FakeUpdate(CharacterBrain brain, MovementV3 movement, Combat combat);
}
