/*
 * Trains the population against one scripted opponent. Each chromosome in turn drives the blue
 * Randsmart for bestOf matches against a red HardCoded trainer, and after the last index the
 * generation is bred. The match loop is the same as in the round-robin arena: Fight starts
 * TickTime, and a death or a timeout leads to ResetArena, which passes ProcessNextFight to
 * Utility.CallAfterDelay. The run settings, and finally the best genes of the last bred
 * generation, are appended to BestV2.txt, while per-generation details go to ArenaHistoryV2.txt.
 */
using System;
using System.Collections;
using UnityEngine;

public class GeneticArenaV2 : MonoBehaviour
{
    [SerializeField] private Randsmart studentAI;
    [SerializeField] private GameObject trainerAI;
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
    private Chromozome lastBest;

    public Action<int[], Chromozome, float> UpdateArenaUI;
    private int ind; //First Step
    private int genCount;
    private int bestOfCount;

    private void Start()
    {
        tick = new WaitForSeconds(1.0f);
        ga = new GA(population, generations, mutationChance, bestPercentile);
        ga.GeneratePopulation();
        Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\BestV2.txt", "Date: " + System.DateTime.Now + " Generations : " + generations + " Population: " + population + " Best%: " + (bestPercentile * 100f) +  " Mutation%: " + (mutationChance * 100f) + " BestOf: " + bestOf);
        ProcessNextFight();
    }

    /// <summary>
    /// With population 10 and bestOf 3, ind stays at each index for three matches, so a generation
    /// takes 30 matches. Reaching ind == population triggers breeding and a restart at 0.
    /// </summary>
    private void ProcessNextFight()
    {
        if (bestOfCount == bestOf)
        {
            ind++;
            bestOfCount = 0;
        }

        if (ind == population)
        {
            ProcessPopulation();
            ind = 0;
        }

        if (genCount == generations)
        {
            // lastBest is only set inside ProcessPopulation, so this line relies on at least one
            // generation having been bred.
            var best = lastBest;
            Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\BestV2.txt", "BestGenes: Aggresive: " + best.genes[0] + " Defensive: " + best.genes[1] + " Greedy: " + best.genes[2] + " Win: " + best.wins + " Loss: " + best.losses + " Win% " + (ga.Fitness(best) * 100f));
            Application.Quit();
        }

        Fight(ga.PopNow[ind]);
        bestOfCount++;
        matchTimer = StartCoroutine(TickTime(ga.PopNow[ind]));
    }


    private void ProcessPopulation()
    {
        ga.Evaluate();
        ga.RankPop();
        // Taken after RankPop, while PopNow's last slot still holds the top-ranked chromosome and
        // its real wins and losses. NextGeneration's Copy zeroes those scores afterwards.
        lastBest = new Chromozome(ga.PopNow[population - 1].genes) { wins = ga.PopNow[population - 1].wins, losses = ga.PopNow[population - 1].losses };
        Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\ArenaHistoryV2.txt", "Generation: " + (genCount + 1));
        LogToHistory();
        ga.CrossMating();

        for (int i = 0; i < population; i++)
        {
            ga.Mutate(ga.PopNew[i]);
        }

        ga.NextGeneration(ga.GetBest());
        genCount++;
        Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\ArenaHistoryV2.txt", "Generation: " + (genCount + 1));
        LogToHistory();
    }

    private void Fight(Chromozome c)
    {
        GameObject blue = Instantiate(studentAI.gameObject, (Vector2)blueSpot.position, Quaternion.identity); //Student AI
        GameObject red = Instantiate(trainerAI.gameObject, (Vector2)redSpot.position, Quaternion.identity); //Trainer AI

        Randsmart blueAI = blue.GetComponent<Randsmart>();
        HardCoded redAI = red.GetComponent<HardCoded>();

        blueAI.enabled = false;
        redAI.enabled = false;

        Health blueHealth = blue.GetComponent<Health>();
        Health redHealth = red.GetComponent<Health>();

        // Only the student is scored. Its own death counts as a loss and the trainer's death as a
        // win. The trainer gets no genes.
        blueHealth.OnGOEvent += () => { AddToScore(c, 0, 1); ResetArena(); };
        redHealth.OnGOEvent += () => { AddToScore(c, 1, 0); ResetArena(); };

        blueHealth.AddToLives(-9999);
        redHealth.AddToLives(-9999);

        blueAI.SetBehavior(c.genes);

        blueAI.enabled = true;
        redAI.enabled = true;

        crateSpawner.enabled = true;
        globeSpawner.enabled = true;

        if (UpdateArenaUI != null)
        {
            UpdateArenaUI(new int[] { genCount, ind }, c, timeLeft);
        }
    }

    private void AddToScore(Chromozome c, int w, int l)
    {
        c.wins += w;
        c.losses += l;
    }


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
    /// A timeout adds one win and one loss, which pulls the student's win ratio toward 0.5.
    /// </summary>
    private void ForceReset(Chromozome c)
    {
        AddToScore(c, 1, 1);
        ResetArena();
    }

    /// <summary>
    /// Counts down once per second from matchTime to −1, pushing each value to the UI, then
    /// force-resets the match.
    /// </summary>
    private IEnumerator TickTime(Chromozome c)
    {
        timeLeft = matchTime;

        while (timeLeft >= 0)
        {
            timeLeft--;

            if (UpdateArenaUI != null)
            {
                UpdateArenaUI(new int[] { genCount, ind }, c, timeLeft);
            }

            yield return tick;
        }

        ForceReset(c);
    }

    private void LogToHistory()
    {
        for (int i = 0; i < population; i++)
        {
            Utility.AppendTxt("Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\ArenaHistoryV2.txt", ga.PopNow[i].GetInfo() + " win%: " + ga.Fitness(ga.PopNow[i]) * 100f + "% ");

        }
    }
}
