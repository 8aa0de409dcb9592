using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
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
    private static string[] RunInFolder(System.Func<bool> run, out bool quit, params string[] files)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string previous = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        try
        {
            quit = run();
            return files.SelectMany(file => File.ReadAllLines(Path.Combine(folder, file))).ToArray();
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
        List<string> fights = new List<string>();
        int mostPlayers = 0;
        script.UpdateArenaUI += (match, blue, red, timeLeft) =>
        {
            string fight = match[0] + ":" + match[1] + "v" + match[2];
            if (fights.LastOrDefault() != fight)
            {
                fights.Add(fight);
            }
            mostPlayers = System.Math.Max(mostPlayers, Scene.Data.PlayerList.Count);
        };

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
            // A game over a second before the match timer runs out: the match is scored once, and the next one starts once.
            Scene.Data.PlayerList[0].Health.AddToHP(-1000f);
            Host.Run(3f);
            Assert.Equal("ID: 0 W: 0 L: 1", texts[1].text);
            Assert.Equal("ID: 2 W: 0 L: 0", texts[2].text);
            return Host.Run(400f);
        }, out bool quit, "Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\ArenaHistory.txt");

        Assert.True(quit);
        Assert.Equal(2, mostPlayers);
        IEnumerable<int> genomes = Enumerable.Range(0, 4);
        Assert.Equal(Enumerable.Range(0, 2).SelectMany(gen => genomes.SelectMany(i => genomes.Where(j => j != i).Select(j => gen + ":" + i + "v" + j))), fights.Take(24));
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
        }, out bool quit, "Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\BestV2.txt", "Assets\\Scripts\\AI\\BrainsMono\\Randsmart\\GeneticArenaV2\\ArenaHistoryV2.txt");

        Assert.True(quit);
        Assert.StartsWith("Date: ", best[0]);
        Assert.Contains("Generations : 2 Population: 4", best[0]);
        // The best genes are those of the last generation's best ranked genome, with its score.
        Match top = Regex.Match(best.Last(line => line.Contains(" rank: 4 ")), "aggresive: (.+) defensive: (.+) greedy: (.+) win: (.+) loss: (.+) rank: 4 win%: (.+)% ");
        Assert.Equal(string.Format("BestGenes: Aggresive: {0} Defensive: {1} Greedy: {2} Win: {3} Loss: {4} Win% {5}", top.Groups.Cast<Group>().Skip(1).Select(g => g.Value).ToArray()), best[1]);
    }
}
