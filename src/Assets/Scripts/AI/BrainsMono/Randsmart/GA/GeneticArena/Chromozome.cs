/*
 * Holds one candidate's three gene weights, which GetInfo labels as aggressive, defensive and
 * greedy, plus its match score. The constructor and Copy each build their own gene array and zero
 * the score. CompareTo orders candidates by fitness, lower first.
 */
using System;

public class Chromozome : IComparable<Chromozome>
{
    public float[] genes;
    public int wins;
    public int losses;
    public float fitness;

    public Chromozome(float[] genes)
    {
        this.genes = new float[genes.Length];

        for (int i = 0; i < genes.Length; i++)
        {
            this.genes[i] = genes[i];
        }

        wins = 0;
        losses = 0;
        fitness = 0;
    }

    /// <summary>
    /// Takes only c's genes, not its score, so a reused slot enters the next generation with wins,
    /// losses and fitness at zero.
    /// </summary>
    public void Copy(Chromozome c)
    {
        genes = new float[c.genes.Length];

        for (int i = 0; i < genes.Length; i++)
        {
            genes[i] = c.genes[i];
        }

        wins = 0;
        losses = 0;
        fitness = 0;
    }

    /// <summary>
    /// The fitness being compared is the win ratio after GA.Evaluate, but the rank position after
    /// GA.RankPop.
    /// </summary>
    public int CompareTo(Chromozome other)
    {
        return fitness.CompareTo(other.fitness);
    }

    public string GetInfo()
    {
        return "aggresive: " + genes[0] + " defensive: " + genes[1] + " greedy: " + genes[2] + " win: " + wins + " loss: " + losses + " rank: " + fitness;
    }

    public void ResetScore()
    {
        wins = 0;
        losses = 0;
        fitness = 0;
    }
}
