// The host's part that Unity plays: the "Start" and "Trippy" scenes, built in code the way their
// scene files would hold them. Only the project's own scripts run in them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.MusicSync;
using TMPro;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Start", () => new GameObject("Title").AddComponent<StartSceneTransition>());
        Engine.AddScene("Trippy", BuildTrippy);
    }

    // The scene's name and, in "Trippy", the health, a shown result screen and the queued notes.
    public static string Describe()
    {
        if (Engine.SceneName != "Trippy")
            return Engine.SceneName;
        var health = HealthDings.Instance;
        var screens = new[] { health.GameOverSCreen, health.WinScreen }.Where(s => s.activeSelf).Select(s => "  " + s.name);
        var notes = NoteSpwaner.Instance._notes.Select(n => $"  {n.Key} z={n.transform.position.z:0.0}");
        return "Trippy  " + health.Text.text + string.Concat(screens) + string.Concat(notes);
    }

    private static void BuildTrippy()
    {
        new GameObject("Conductor").AddComponent<Conductor>();

        var note = Engine.Prefab("Note");
        note.AddComponent<Note>();
        note.AddComponent<MeshRenderer>();
        note.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        // Eight beats away at a note's speed of 3 units a beat.
        var spawner = new GameObject("Note Spawner");
        spawner.transform.position = new Vector3(0, 0, 24);
        var spwaner = spawner.AddComponent<NoteSpwaner>();
        spwaner.Note = note;
        spwaner._notes = new List<Note>();

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        player.AddComponent<PiriSenpai>();
        player.AddComponent<RhythmInput>();

        var line = new GameObject("Note Line") { tag = "NoteLine" };
        line.transform.position = new Vector3(0, 0, -1);
        line.AddComponent<BoxCollider>().size = new Vector3(20, 20, 0.1f);

        var rocks = new GameObject[3];
        for (int i = 0; i < rocks.Length; i++)
        {
            rocks[i] = Engine.Prefab("Rock " + i);
            rocks[i].AddComponent<Rigidbody>();
            rocks[i].AddComponent<Asteroid>();
            var rotator = rocks[i].AddComponent<RandomRotator>();
            typeof(RandomRotator).GetField("tumble", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rotator, 5f);
            rocks[i].AddComponent<BoxCollider>().size = new Vector3(1, 1, 1) * (0.6f + 0.3f * i);
        }
        // Three seconds away at a rock's 15 units a second.
        var asteroids = new GameObject("Asteroid Spawner");
        asteroids.transform.position = new Vector3(0, 0, 45);
        asteroids.AddComponent<AsteroidSpawner>().Assteroids = rocks;

        var spinner = new GameObject("Spinner");
        spinner.transform.position = new Vector3(0, 0, 30);
        spinner.AddComponent<MeshRenderer>();
        spinner.AddComponent<SyncedRotation>();

        var health = new GameObject("Health").AddComponent<HealthDings>();
        health.Text = health.gameObject.AddComponent<TextMeshProUGUI>();
        health.GameOverSCreen = new GameObject("Game Over");
        health.GameOverSCreen.SetActive(false);
        health.WinScreen = new GameObject("You Win");
        health.WinScreen.SetActive(false);
    }
}
