/*
 * Shows the selected arena's picture and name, and refreshes them whenever the selector raises
 * OnArenaChange.
 */
using TMPro;
using UnityEngine;

public class ArenaBGScript : MonoBehaviour
{
    [SerializeField] private ArenaSelector arenaSelector;
    [SerializeField] private TextMeshProUGUI arenaText;
    private SpriteRenderer render;

    /// <summary>
    /// Start fetches the renderer and shows the arena already selected, without waiting for a
    /// change event.
    /// </summary>
    private void Start()
    {
        render = GetComponent<SpriteRenderer>();
        DisplayArenaInfo(arenaSelector.CurrentIndex);
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means only an active background reacts. No
    /// handler stays attached after it is disabled or destroyed.
    /// </summary>
    private void OnEnable()
    {
        arenaSelector.OnArenaChange += DisplayArenaInfo;
    }
    
    private void OnDisable()
    {
        arenaSelector.OnArenaChange -= DisplayArenaInfo;
    }
    
    private void DisplayArenaInfo(int index)
    {
        render.sprite = arenaSelector.Arenas[index].sprite;
        arenaText.text = arenaSelector.Arenas[index].arenaName;
    }
}
