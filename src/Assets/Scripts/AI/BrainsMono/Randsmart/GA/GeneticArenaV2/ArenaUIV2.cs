/*
 * Shows the current single-student match: generation, the student's index with its wins and
 * losses, and the seconds left. While enabled it is subscribed to GeneticArenaV2.UpdateArenaUI,
 * and calls whose info array holds fewer than two entries are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaUIV2 : MonoBehaviour
{
    [SerializeField] private GeneticArenaV2 arena;
    [SerializeField] private Text genNr;
    [SerializeField] private Text blueStats;
    [SerializeField] private Text timer;

    private void OnEnable()
    {
        arena.UpdateArenaUI += UpdateUI;    
    }

    private void OnDisable()
    {
        arena.UpdateArenaUI -= UpdateUI;
    }

    private void UpdateUI(int[] matchInfo, Chromozome blue , float timeLeft)
    {
        if(matchInfo == null || matchInfo.Length < 2)
        {
            return;
        }
        genNr.text = "Generation: " + matchInfo[0];
        blueStats.text = "ID: " + matchInfo[1] +" W: " + blue.wins + " L: " + blue.losses;
        timer.text = "" + timeLeft;
    }
}
