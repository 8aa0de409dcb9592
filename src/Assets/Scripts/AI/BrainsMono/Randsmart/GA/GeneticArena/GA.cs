/*
 * Genetic algorithm over fixed-size Chromozome arrays. PopNow is the current, scored generation
 * and PopNew is a same-length buffer of children. The arenas call GeneratePopulation once, then
 * for each generation: Evaluate (win ratio), RankPop (sort, then replace fitness with rank),
 * CrossMating with roulette selection on those ranks, Mutate on each child, and
 * NextGeneration(GetBest()). Slots are refilled through Copy, so the chromosome objects last for
 * the whole run.
 */
using System;

public class GA
{
    public Chromozome[] PopNow { get; private set; }
    public Chromozome[] PopNew { get; private set; }
    private int population;
    private int generations;
    private float mutationChance;
    private int populationBest;

    private Random rng;

    public GA(int population, int generations, float mutationChance, float bestPercentile)
    {
        this.population = population;
        this.generations = generations;
        this.mutationChance = mutationChance;
        // The elite count is truncated. For example, 10 × 0.25 = 2.5 keeps 2.
        populationBest = (int)(population * bestPercentile);
        rng = new Random();
    }

    public void GeneratePopulation()
    {
        PopNow = new Chromozome[population];
        PopNew = new Chromozome[population];

        for (int i = 0; i < population; i++)
        {
           var aggresive = (float)rng.NextDouble();
           var defensive = (float)rng.NextDouble();
           var greedy = (float)rng.NextDouble();

            PopNow[i] = new Chromozome(new float[] { aggresive, defensive,greedy});
            PopNew[i] = new Chromozome(new float[3]);
        }
    }

    public float Fitness(Chromozome c)
    {
        if (c.wins + c.losses == 0)
            return 0f;
        // Example: 3 wins and 1 loss gives 0.75. A chromosome with no games scores 0 rather than
        // dividing by zero.
        return (float)c.wins / (c.wins + c.losses);
    }

    public void Evaluate()
    {
       for (int i = 0; i < population; i++)
        {
            PopNow[i].fitness = Fitness(PopNow[i]);
        }
    }

    public void RankPop()
    {
       Utility.QSort(PopNow , 0 , PopNow.Length - 1);

        for (int i = 0; i < population; i++)
        {
            // Once sorted, fitness becomes the rank 1..population, so later selection weights by
            // position rather than by raw win ratio.
            PopNow[i].fitness = i + 1 ;
        }
    }

    /// <summary>
    /// Tournament of two random indices, which may be the same. A tie returns y.
    /// </summary>
    public int BinarySelect()
    {
        var x = rng.Next(0, population);
        var y = rng.Next(0, population);

        if (PopNow[x].fitness > PopNow[y].fitness)
            return x;
        else return y;
    }

    /// <summary>
    /// Roulette over the fitness values. With ranks 1,2,3,4 (total 10) and a draw of 2.5,
    /// subtracting 1 then 2 gives −0.5 at i=2, so index 1 is returned. A draw of 6.5 stays
    /// non-negative until the loop cap stops it at i=3, which is returned. The cap keeps the index
    /// inside the array.
    /// </summary>
    public int WeightedRouletteSelect()
    {
        var i = 0;
        var totalFitness = 0f;

        for (int x = 0; x < population; x++)
        {
            totalFitness += PopNow[x].fitness;
        }

        var value = (float)rng.NextDouble() * totalFitness;

        while (i < population - 1 && value >= 0f)
        {
            value -= PopNow[i].fitness;
            i++;
        }

        return value < 0f ? i - 1 : i;
    }

    /// <summary>
    /// Blend crossover with one alpha for every gene, so the two children mirror each other. With
    /// alpha 0.25, p1=0.8 and p2=0.4, c1=0.5 and c2=0.7. Each child gene lies between its parents'
    /// genes.
    /// </summary>
    public void Mate(Chromozome p1 , Chromozome p2 , Chromozome c1 , Chromozome c2)
    {
        var randomAlpha = (float)rng.NextDouble();

        for (int i = 0; i < p1.genes.Length; i++)
        {
            c1.genes[i] = randomAlpha * p1.genes[i] + (1-randomAlpha) * p2.genes[i];
            c2.genes[i] = randomAlpha * p2.genes[i] + (1 - randomAlpha) * p1.genes[i];
        }
    }

    /// <summary>
    /// For an even population of 10, i runs 0..4 and the children fill slots 0..4 and 5..9.
    /// </summary>
    public void CrossMating()
    {
        for (int i = 0; i < Math.Ceiling(population / 2f); i++)
        {
            var p1 = WeightedRouletteSelect();
            var p2 = WeightedRouletteSelect();
            Mate(PopNow[p1],PopNow[p2] , PopNew[i] , PopNew[i + (population/2)]);
        }
    }

    public void SequenceMating()
    {
        for (int i = 0; i < population - 1; i++)
        {
            var p1 = WeightedRouletteSelect();
            var p2 = WeightedRouletteSelect();
            Mate(PopNow[p1], PopNow[p2], PopNew[i], PopNew[i + 1]);
        }
    }

    public Chromozome Mutate(Chromozome m)
    {
        // The roll covers 0..100 inclusive, so mutationChance 0.2 mutates on 21 of 101 outcomes.
        // The step is a fraction below 0.1 of the distance to 1 (upward) or to 0 (downward). A
        // gene of 0.5 with step 0.08 becomes 0.54 or 0.46, so genes inside [0,1] stay there.
        var chanceRoll = rng.Next(0, 101);
        var value = (float)rng.NextDouble() * 0.1f;

        if (chanceRoll > (mutationChance * 100) || value == 0f)
        {
            return m;
        }

        var geneIndex = rng.Next(0, m.genes.Length);

        if (rng.Next(0,2) == 0)
        {
            m.genes[geneIndex] += (1 - m.genes[geneIndex]) * value;
        }
        else
        {
            m.genes[geneIndex] -= m.genes[geneIndex] * value;
        }

        return m;
    }

    /// <summary>
    /// Copies the last populationBest entries of the sorted PopNow into new objects. This must run
    /// before NextGeneration overwrites those slots.
    /// </summary>
    public Chromozome[] GetBest()
    {
        var pop = new Chromozome[populationBest];

        for (int i = 0; i < populationBest; i++)
        {
            var c = PopNow[population - (i + 1)];
            pop[i] = new Chromozome(c.genes);
        }

        return pop;
    }

    /// <summary>
    /// Elites take slots 0..populationBest−1, and children written to those PopNew slots are
    /// discarded.
    /// </summary>
    public void NextGeneration(Chromozome[] best)
    {
        for (int i = 0; i < populationBest; i++)
        {
            PopNow[i].Copy(best[i]);
        }

        for (int i = populationBest; i < population; i++)
        {
            PopNow[i].Copy(PopNew[i]);
        }
    }
}
