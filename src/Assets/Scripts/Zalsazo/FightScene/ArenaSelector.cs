/*
 * Asset that holds the arena list and a cursor into it. NextArena and PrevArena move the cursor
 * with wraparound and raise OnArenaChange with the new index, and LoadArena loads the selected
 * arena's scene. All three return without effect on a null or empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(menuName = "MyScriptableObjects/SceneFlow/ArenaSettings")]
public class ArenaSelector : ScriptableObject
{
    [SerializeField]
    private List<Arena> arenas;
    public List<Arena> Arenas { get { return arenas; } }

    public int CurrentIndex { get; private set; }
    public event System.Action<int> OnArenaChange;

    public void NextArena()
    {
        if (arenas == null || arenas.Count == 0)
        {
            return;
        }

        CurrentIndex++;

        // With three arenas, index 2 wraps to 0 here, and PrevArena turns 0 into 2 the same way.
        if (CurrentIndex >= arenas.Count)
        {
            CurrentIndex = 0;
        }

        OnArenaChange.Invoke(CurrentIndex);
    }

    public void PrevArena()
    {
        if (arenas == null || arenas.Count == 0)
        {
            return;
        }

        CurrentIndex--;

        if (CurrentIndex < 0)
        {
            CurrentIndex = arenas.Count - 1;
        }

        OnArenaChange.Invoke(CurrentIndex);
    }

    public void LoadArena()
    {
        if (arenas == null || arenas.Count == 0)
        {
            return;
        }

        // Loads by the build index stored in the arena's sceneIndex, not by name.
        SceneManager.LoadScene(arenas[CurrentIndex].sceneIndex);
    }
}
