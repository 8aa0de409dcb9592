/*
 * Builds the shared test setup. Level resets the scene and creates the level, grid, vision and a
 * fresh game-data asset in static fields, which Fighter then uses. Level must run before any
 * fighter is made, and each call replaces what an earlier test left.
 */
using System;
using UnityEngine;

// What the tests build on: the example's level, pathfinding and vision, and fighters made from its prefab.
public static class Scene
{
    public static GameDataSO Data;
    public static GridSO Grid;

    public static void Level()
    {
        FightScene.Reset();
        // A fixed seed keeps random choices the same on every run.
        UnityEngine.Random.InitState(7);
        FightScene.Level();
        Grid = FightScene.Pathfinding();
        FightScene.Sight();
        Data = ScriptableObject.CreateInstance<GameDataSO>();
    }

    public static GameObject Fighter(Vector2 position, Action<GameObject> brain = null)
    {
        // A null brain becomes an empty action, so FightScene.Fighter always receives a delegate.
        return UnityEngine.Object.Instantiate(FightScene.Fighter("Fighter", Data, Grid, brain ?? (go => { })), position, Quaternion.identity);
    }

    public static GameObject KeyboardFighter(Vector2 position)
    {
        KeyDataSO keys = FightScene.Keys();
        // The keyboard Player script gets its key data through the brain delegate.
        return Fighter(position, go => go.Add<Player>("data", keys));
    }

    public static void Hold(string key, float seconds)
    {
        Host.Press(key);
        Host.Run(seconds);
        Host.Release(key);
    }

    // Reads a private field, as the inspector shows it.
    public static object Field(object target, string name)
    {
        // Walks up the base types, because a DeclaredOnly lookup on one type does not see fields
        // declared in its parents. The first match wins, and an unknown name throws
        // ArgumentException carrying that name.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            System.Reflection.FieldInfo field = type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field.GetValue(target);
            }
        }
        throw new ArgumentException(name);
    }
}
