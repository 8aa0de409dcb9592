/*
 * Shows the current two-fighter arena match on screen. While enabled it subscribes to the arena's
 * UpdateArenaUI delegate, and on each call it writes the generation, each side's population index
 * with its wins and losses, and the seconds left. Calls whose info array holds fewer than three
 * entries are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaUI : MonoBehaviour
{
    [SerializeField] private GeneticArena arena;
    [SerializeField] private Text genNr;
    [SerializeField] private Text blueStats;
    [SerializeField] private Text redStats;
    [SerializeField] private Text timer;

    private void OnEnable()
    {
        arena.UpdateArenaUI += UpdateUI;    
    }

    private void OnDisable()
    {
        arena.UpdateArenaUI -= UpdateUI;
    }

    private void UpdateUI(int[] matchInfo, Chromozome blue,Chromozome red,float timeLeft)
    {
        if(matchInfo == null || matchInfo.Length < 3)
        {
            return;
        }
        genNr.text = "Generation: " + matchInfo[0];
        blueStats.text = "ID: " + matchInfo[1] + " W: " + blue.wins + " L: " + blue.losses;
        redStats.text = "ID: " + matchInfo[2] + " W: " + red.wins + " L: " + red.losses;
        timer.text = "" + timeLeft;
    }
}
