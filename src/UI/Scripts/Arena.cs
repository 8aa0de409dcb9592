/*
 * One arena entry: the preview sprite and name shown on selection, and a scene index.
 */
using System;
using UnityEngine;


[Serializable]
public class Arena
{
    public Sprite sprite;
    public int sceneIndex;
    public string arenaName;
}
