/*
 * Runs a round-robin tournament. Every ordered pair of distinct chromosomes fights bestOf matches,
 * with the first index as blue. Then the next generation is bred, and this repeats until genCount
 * reaches generations. Control cycles through ProcessNextFight and then Fight, which spawns both
 * fighters and starts TickTime. A death event or the timer running out calls ResetArena, which
 * clears the arena and passes ProcessNextFight to Utility.CallAfterDelay. ind1, ind2 and
 * bestOfCount keep the tournament position between calls.
 */
using System;
using System.Collections;
using UnityEngine;

public class GeneticArena : MonoBehaviour
{
    [SerializeField] private Randsmart playerPrefab;
    [SerializeField] private Transform blueSpot;
    [SerializeField] private Transform redSpot;
    [SerializeField] private Spawner crateSpawner;
    [SerializeField] private Spawner globeSpawner;
    private GA ga;
    [SerializeField] private int population;
    [SerializeField] private int generations;
    [SerializeField] [Range(0f, 1f)] private float mutationChance;
    [SerializeField] [Range(0f, 1f)] private float bestPercentile;
    [SerializeField] [Range(1, 10)] private int bestOf;
    [SerializeField] private float matchTime;
    private float timeLeft;
    private WaitForSeconds tick;
    private Coroutine matchTimer;

    public Action<int[], Chromozome, Chromozome,float> UpdateArenaUI;
    private int ind1; //First Step
    private int ind2; //Second Step
    private int genCount;
    private int bestOfCount;

    private void Start()
    {
        tick = new WaitForSeconds(1.0f);
        ga = new GA(population, generations, mutationChance, bestPercentile);
        ga.GeneratePopulation();
        ProcessNextFight();
    }

    /// <summary>
    /// Trace with population 3 and bestOf 1: (0,1), (0,2), (1,0), (1,2), (2,0), (2,1), then
    /// breeding resets to (0,1). The order of the checks matters: skipping ind1==ind2 can push ind2
    /// past the end, and the wrap then advances ind1. A generation therefore takes
    /// population·(population−1)·bestOf matches.
    /// </summary>
    private void ProcessNextFight()
    {
        if (bestOfCount == bestOf)
        {
            ind2++;
            bestOfCount = 0;
        }

        if (ind1 == ind2)
        {
            ind2++;
        }

        if (ind2 >= population)
        {
            ind2 = 0;
            ind1++;
        }

        if (ind1 >= population)
        {
            ProcessPopulation();
            ind1 = 0;
            ind2 = 1;
        }

        // Application.Quit has no effect in the Unity Editor, and this method still goes on to
        // start a fight in the same call.
        if (genCount == generations)
        {
            Application.Quit();
        }

        Fight(ga.PopNow[ind1], ga.PopNow[ind2]);
        bestOfCount++;
        matchTimer = StartCoroutine(TickTime(ga.PopNow[ind1], ga.PopNow[ind2]));
    }


    /// <summary>
    /// Order matters. Win ratios are ranked before roulette mating reads them, children are mutated
    /// before NextGeneration copies them in, and GetBest is evaluated before NextGeneration
    /// overwrites PopNow. The first log shows the scored generation, and the second shows the new
    /// one with zeroed scores.
    /// </summary>
    private void ProcessPopulation()
    {
        ga.Evaluate();
        ga.RankPop();
        Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\ArenaHistory.txt", "Generation: " + (genCount + 1));
        LogToHistory();
        ga.CrossMating();

        for (int i = 0; i < population; i++)
        {
            ga.Mutate(ga.PopNew[i]);
        }

        ga.NextGeneration(ga.GetBest());
        genCount++;
        Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\ArenaHistory.txt", "Generation: " + (genCount + 1));
        LogToHistory();
    }

    private void Fight(Chromozome c1, Chromozome c2)
    {
        GameObject blue = Instantiate(playerPrefab.gameObject, (Vector2)blueSpot.position, Quaternion.identity); //Student AI
        GameObject red = Instantiate(playerPrefab.gameObject, (Vector2)redSpot.position, Quaternion.identity); //Trainer AI

        Randsmart blueAI = blue.GetComponent<Randsmart>();
        Randsmart redAI = red.GetComponent<Randsmart>();

        // The AIs stay disabled until SetBehavior has given them their genes.
        blueAI.enabled = false;
        redAI.enabled = false;

        Health blueHealth = blue.GetComponent<Health>();
        Health redHealth = red.GetComponent<Health>();

        // Whichever side's event fires takes the loss and the other side the win, and both paths
        // then clear the arena.
        blueHealth.OnGOEvent += () => { AddToScore(c1, 0, 1); AddToScore(c2, 1, 0); ResetArena(); };
        redHealth.OnGOEvent += () => { AddToScore(c2, 0, 1); AddToScore(c1, 1, 0); ResetArena(); };
      
        blueHealth.AddToLives(-9999);
        redHealth.AddToLives(-9999);

        blueAI.SetBehavior(c1.genes);
        redAI.SetBehavior(c2.genes);

        blueAI.enabled = true;
        redAI.enabled = true;

        crateSpawner.enabled = true;
        globeSpawner.enabled = true;

        if (UpdateArenaUI != null)
        {
            // timeLeft still holds the previous match's leftover here, because TickTime only
            // resets it afterwards.
            UpdateArenaUI(new int[] { genCount, ind1, ind2 }, c1, c2,timeLeft);
        }
    }

    private void AddToScore(Chromozome c, int w, int l)
    {
        c.wins += w;
        c.losses += l;
    }


    /// <summary>
    /// Stopping the timer first prevents a finished match from also being force-reset. Each tagged
    /// object's root GameObject is destroyed, which removes the whole hierarchy holding a hitbox,
    /// weapon or power-up.
    /// </summary>
    private void ResetArena()
    {
        if (matchTimer != null)
        {
            StopCoroutine(matchTimer);
            matchTimer = null;
        }

        GameObject[] hit = GameObject.FindGameObjectsWithTag("HitBox");
        GameObject[] weapon = GameObject.FindGameObjectsWithTag("Weapon");
        GameObject[] powerup = GameObject.FindGameObjectsWithTag("PowerUp");

        crateSpawner.enabled = false;
        globeSpawner.enabled = false;

        for (int i = 0; i < hit.Length; i++)
        {
            Destroy(hit[i].transform.root.gameObject);
        }

        for (int i = 0; i < weapon.Length; i++)
        {
            Destroy(weapon[i].transform.root.gameObject);
        }

        for (int i = 0; i < powerup.Length; i++)
        {
            Destroy(powerup[i].transform.root.gameObject);
        }

        Utility.CallAfterDelay(this, ProcessNextFight, 1.5f);
    }

    /// <summary>
    /// A timeout counts as one win and one loss for both sides. For example, 2–0 becomes 3–1, a
    /// ratio of 0.75.
    /// </summary>
    private void ForceReset(Chromozome c1, Chromozome c2)
    {
        AddToScore(c1, 1, 1);
        AddToScore(c2, 1, 1);
        ResetArena();
    }

    /// <summary>
    /// With matchTime 60, the loop runs at 60 through 0, decrementing and waiting one second each
    /// time. That is about 61 seconds, and the UI ends showing −1.
    /// </summary>
    private IEnumerator TickTime(Chromozome c1, Chromozome c2)
    {
        timeLeft = matchTime;

        while (timeLeft >= 0)
        {
            timeLeft--;

            if(UpdateArenaUI != null)
            {
                UpdateArenaUI(new int[] { genCount, ind1, ind2 }, c1, c2, timeLeft);
            }

            yield return tick;
        }

        ForceReset(c1, c2);
    }

    private void LogToHistory()
    {
        for (int i = 0; i < population; i++)
        {
            Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\ArenaHistory.txt", ga.PopNow[i].GetInfo() + " win%: " + ga.Fitness(ga.PopNow[i])*100f + "% ");

        }
    }
}
