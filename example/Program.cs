using System;
using System.Linq;
using UnityEngine;

// Plays the fight scene for about 20 s of game time, pressing the keyboard fighter's keys from a short fixed
// sequence, and prints once a game second where each fighter stands.
public static class Program
{
    // Each step: the key held, from which second, for how long.
    private static readonly (string key, float at, float hold)[] Sequence =
    {
        ("d", 0f, 0.6f), ("w", 0.8f, 0.1f), ("j", 1.5f, 0.2f), ("a", 2.2f, 0.6f), ("k", 3.2f, 0.2f), ("s", 4f, 0.5f)
    };

    public static void Main()
    {
        FightScene.Reset();
        UnityEngine.Random.InitState(1);
        GameDataSO gameData = FightScene.Fight(FightScene.Keys());

        for (int second = 1; second <= 20; second++)
        {
            for (int frame = 0; frame < 50; frame++)
            {
                float time = (Time.time % 5f) + 0.01f;
                foreach ((string key, float at, float hold) in Sequence)
                {
                    if (time >= at && time < at + hold)
                    {
                        Host.Press(key);
                    }
                    else
                    {
                        Host.Release(key);
                    }
                }
                Host.Frame();
            }

            Console.WriteLine("t=" + second + "s");
            foreach (PlayerInfo player in gameData.PlayerList)
            {
                Console.WriteLine("  " + Describe(player));
            }
        }

        string standing = string.Join(", ", gameData.PlayerList.Where(p => p.Health.CurrentHP > 0 || p.Health.CurrentLives > 0).Select(p => p.name));
        Console.WriteLine("Still standing: " + (standing.Length > 0 ? standing : "nobody"));
    }

    private static string Describe(PlayerInfo player)
    {
        return player.name + " at " + (Vector2)player.transform.position + " HP " + player.Health.CurrentHP + " lives " + player.Health.CurrentLives
            + " energy " + player.Energy.CurrentEnergy.ToString("F0") + " weapon " + (player.Combat.HasWeapon() ? player.Combat.GetWeaponData().name : "none");
    }
}
