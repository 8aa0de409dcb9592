using System.Linq;
using Xunit;

public class GATests
{
    private static GA Population(params int[] wins)
    {
        GA ga = new GA(wins.Length, 1, 1f, 0.5f);
        ga.GeneratePopulation();
        for (int i = 0; i < wins.Length; i++)
        {
            ga.PopNow[i].wins = wins[i];
            ga.PopNow[i].losses = 4 - wins[i];
        }
        return ga;
    }

    [Fact]
    public void FitnessIsTheShareOfWinsAndRankingSortsByIt()
    {
        GA ga = Population(1, 4, 0, 3);
        Assert.Equal(0.25f, ga.Fitness(ga.PopNow[0]));
        Assert.Equal(0f, ga.Fitness(new Chromozome(new float[3])));
        Chromozome best = ga.PopNow[1];
        Chromozome worst = ga.PopNow[2];

        ga.Evaluate();
        ga.RankPop();
        Assert.Equal(new[] { 0, 1, 3, 4 }, ga.PopNow.Select(c => c.wins));
        Assert.Equal(new[] { 1f, 2f, 3f, 4f }, ga.PopNow.Select(c => c.fitness));
        Assert.Same(worst, ga.PopNow[0]);
        Assert.Same(best, ga.PopNow[3]);
    }

    [Fact]
    public void WeightedRouletteSelectsInProportionToFitness()
    {
        GA ga = Population(0, 0, 4, 0);
        ga.Evaluate();
        for (int i = 0; i < 50; i++)
        {
            Assert.Equal(2, ga.WeightedRouletteSelect());
        }

        ga = Population(4, 0, 0, 0);
        ga.Evaluate();
        Assert.Equal(0, ga.WeightedRouletteSelect());
    }

    [Fact]
    public void MatingBlendsTheParentsAndMutationKeepsGenesWithinBounds()
    {
        GA ga = Population(1, 2, 3, 4);
        Chromozome p1 = new Chromozome(new[] { 0f, 1f, 0.5f });
        Chromozome p2 = new Chromozome(new[] { 1f, 0f, 0.5f });
        Chromozome c1 = new Chromozome(new float[3]);
        Chromozome c2 = new Chromozome(new float[3]);
        ga.Mate(p1, p2, c1, c2);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(p1.genes[i] + p2.genes[i], c1.genes[i] + c2.genes[i], 4);
            Assert.InRange(c1.genes[i], 0f, 1f);
        }
        Assert.Equal(0.5f, c1.genes[2], 4);

        Chromozome mutant = new Chromozome(new[] { 0f, 1f, 0.5f });
        float[] before = (float[])mutant.genes.Clone();
        for (int i = 0; i < 200; i++)
        {
            Assert.Same(mutant, ga.Mutate(mutant));
            Assert.All(mutant.genes, g => Assert.InRange(g, 0f, 1f));
        }
        Assert.NotEqual(before, mutant.genes);
    }

    [Fact]
    public void TheBestSurviveIntoTheNextGenerationWithTheirScoresReset()
    {
        GA ga = Population(1, 4, 0, 3);
        ga.Evaluate();
        ga.RankPop();
        Chromozome[] best = ga.GetBest();
        Assert.Equal(2, best.Length);
        Assert.Equal(ga.PopNow[3].genes, best[0].genes);
        Assert.Equal(ga.PopNow[2].genes, best[1].genes);
        Assert.NotSame(ga.PopNow[3].genes, best[0].genes);

        ga.CrossMating();
        float[] child = (float[])ga.PopNew[2].genes.Clone();
        ga.NextGeneration(best);
        Assert.Equal(best[0].genes, ga.PopNow[0].genes);
        Assert.Equal(best[1].genes, ga.PopNow[1].genes);
        Assert.Equal(child, ga.PopNow[2].genes);
        Assert.All(ga.PopNow, c => Assert.Equal(0, c.wins + c.losses));

        Chromozome scored = new Chromozome(new[] { 0.1f, 0.2f, 0.3f }) { wins = 2, losses = 1, fitness = 3f };
        scored.ResetScore();
        Assert.Equal(0f, scored.wins + scored.losses + scored.fitness);
    }
}
