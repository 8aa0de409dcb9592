using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ArenaTests
{
    private static Spawner[] Spawners()
    {
        return new[]
        {
            FightScene.Spawner(FightScene.Crate(Scene.Data, FightScene.Cannon(Scene.Data)), Build.Asset<BoolSO>("value", true), 2f),
            FightScene.Spawner(FightScene.Globe(Scene.Data, FightScene.StatusEffects()), Build.Asset<BoolSO>("value", true), 2f)
        };
    }

    private static Text[] Texts(int count)
    {
        GameObject ui = Build.Inactive("UI", Vector2.zero);
        Text[] texts = Enumerable.Range(0, count).Select(i => ui.Add<Text>()).ToArray();
        ui.SetActive(true);
        return texts;
    }

    // The arenas write their history under the current directory, as Unity's editor does under the project.
    private static string[] RunInFolder(System.Func<bool> run, string file, out bool quit)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string previous = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        try
        {
            quit = run();
            return File.ReadAllLines(Path.Combine(folder, file));
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void GeneticArenaFightsGenomesRoundRobinScoresBreedsAndQuitsAfterItsGenerations()
    {
        Scene.Level();
        Spawner[] spawners = Spawners();
        Text[] texts = Texts(4);
        GameObject fighter = FightScene.Fighter("Randsmart", Scene.Data, Scene.Grid, go => go.Add<Randsmart>());
        GameObject arena = Build.Inactive("Arena", Vector2.zero);
        GeneticArena script = arena.Add<GeneticArena>("playerPrefab", fighter.GetComponent<Randsmart>(), "blueSpot", Build.Object("Blue", new Vector2(-4f, 0.3f)).transform,
            "redSpot", Build.Object("Red", new Vector2(4f, 0.3f)).transform, "crateSpawner", spawners[0], "globeSpawner", spawners[1], "population", 4, "generations", 2,
            "mutationChance", 0.5f, "bestPercentile", 0.25f, "bestOf", 1, "matchTime", 1f);
        arena.Add<ArenaUI>("arena", script, "genNr", texts[0], "blueStats", texts[1], "redStats", texts[2], "timer", texts[3]);

        string[] history = RunInFolder(() =>
        {
            arena.SetActive(true);
            Host.Run(1.1f);
            Assert.Equal(2, Scene.Data.PlayerList.Count);
            Assert.True(spawners[0].enabled);
            Assert.Equal("Generation: 0", texts[0].text);
            Assert.Equal("ID: 0 W: 0 L: 0", texts[1].text);
            Assert.Equal("ID: 1 W: 0 L: 0", texts[2].text);
            Assert.Equal("-1", texts[3].text);
            Host.Run(3f);
            Assert.StartsWith("ID: 0 W: ", texts[1].text);
            Assert.NotEqual("ID: 0 W: 0 L: 0", texts[1].text);
            Assert.EndsWith(" W: 0 L: 0", texts[2].text);
            return Host.Run(400f);
        }, "Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\ArenaHistory.txt", out bool quit);

        Assert.True(quit);
        Assert.Equal(new[] { "Generation: 1", "Generation: 2", "Generation: 2", "Generation: 3" }, history.Where(l => l.StartsWith("Generation")));
        Assert.Equal(16, history.Count(l => l.StartsWith("aggresive: ") && l.Contains(" win%: ")));
    }

    [Fact]
    public void GeneticArenaV2TrainsAgainstTheHardCodedBotAndWritesTheBestGenes()
    {
        Scene.Level();
        Spawner[] spawners = Spawners();
        Text[] texts = Texts(3);
        GameObject student = FightScene.Fighter("Randsmart", Scene.Data, Scene.Grid, go => go.Add<Randsmart>());
        GameObject trainer = FightScene.Fighter("Trainer", Scene.Data, Scene.Grid, go => go.Add<HardCoded>());
        GameObject arena = Build.Inactive("Arena", Vector2.zero);
        GeneticArenaV2 script = arena.Add<GeneticArenaV2>("studentAI", student.GetComponent<Randsmart>(), "trainerAI", trainer, "blueSpot", Build.Object("Blue", new Vector2(-4f, 0.3f)).transform,
            "redSpot", Build.Object("Red", new Vector2(4f, 0.3f)).transform, "crateSpawner", spawners[0], "globeSpawner", spawners[1], "population", 4, "generations", 2,
            "mutationChance", 0.5f, "bestPercentile", 0.25f, "bestOf", 1, "matchTime", 1f);
        arena.Add<ArenaUIV2>("arena", script, "genNr", texts[0], "blueStats", texts[1], "timer", texts[2]);

        string[] best = RunInFolder(() =>
        {
            arena.SetActive(true);
            Host.Run(1.1f);
            Assert.NotNull(Scene.Data.PlayerList.Single(p => p.GetComponent<HardCoded>() != null));
            Assert.Equal("ID: 0 W: 0 L: 0", texts[1].text);
            return Host.Run(200f);
        }, "Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\BestV2.txt", out bool quit);

        Assert.True(quit);
        Assert.StartsWith("Date: ", best[0]);
        Assert.Contains("Generations : 2 Population: 4", best[0]);
        Assert.StartsWith("BestGenes: Aggresive: ", best[1]);
    }
}
