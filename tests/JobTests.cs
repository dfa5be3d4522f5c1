/*
 * Drives the scene builders in Scenes through Engine's frame loop and checks the game's scripts by
 * their fields, by the objects Engine keeps live and by the lines they print, which reach Console
 * and so the StringWriter swapped in by the constructor and back out in Dispose. Engine's state is
 * static, and Time.time and the audio clock keep counting across tests, so tests run one at a time
 * and each begins by loading a scene, which replaces the object list, pending destroys and
 * contacts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.MusicSync;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the start's own scenes through the stand-in, frame by frame, as a player would.
public class JobTests : IDisposable
{
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty log;
    /// registering again only overwrites the same two scene builders by name.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(_log);
        Scenes.Register();
    }

    public void Dispose() => Console.SetOut(_console);

    private static HealthDings Health => HealthDings.Instance;
    private static List<Note> Notes => NoteSpwaner.Instance._notes;
    private static T[] Find<T>() => UnityEngine.Object.FindObjectsOfType<T>();
    /// <summary>
    /// Any key other than ControllerKey.A is taken to be pressed with Fire2.
    /// </summary>
    private static string Button(Note note) => note.Key == ControllerKey.A ? "Fire1" : "Fire2";

    /// <summary>
    /// LoadScene only marks the scene as pending; this Frame builds it, wakes its objects, starts
    /// them and runs one FixedUpdate and Update.
    /// </summary>
    private static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Frames stop as soon as done holds, up to seconds times 60 frames, so 4 seconds allows 240;
    /// the final assert fails if the condition never came.
    /// </summary>
    private static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Frame();
        Assert.True(done());
    }

    // The first note, once it has started and taken its key. The song may reach beat 0 a frame
    // late, as the audio clock's start is kept as a float.
    private static Note FirstNote()
    {
        RunUntil(() => Notes.Count > 0, 0.1f);
        Engine.Frame();
        return Notes[0];
    }

    // A result screen has shown for the given seconds; the title loads once it has shown for 7.
    private static void TheTitleLoadsSevenSecondsAfterTheScreen(float shown)
    {
        // Run rounds to whole frames: with shown 0 that is 414 frames (6.9 s) still in Trippy,
        // then 12 more reach 7.1 s, covering the frame a requested load waits.
        Engine.Run(6.9f - shown);
        Assert.Equal("Trippy", Engine.SceneName);
        Engine.Run(0.2f);
        Assert.Equal("Start", Engine.SceneName);
    }

    // No drain and no rocks, so only the notes change the health.
    private static void OnlyNotes()
    {
        Health.LostHealthPerSecond = 0;
        // An inactive object's components drop out of the live list, so the spawner gets no Update
        // while the rest of the scene runs on.
        Find<AsteroidSpawner>()[0].gameObject.SetActive(false);
    }

    [Fact]
    public void AnyKeyOnTheTitleLoadsTrippy()
    {
        Load("Start");
        Engine.Frame();
        Assert.Equal("Start", Engine.SceneName);
        Engine.Press("space");
        // Two frames: one in which the key is down, and one at whose start the requested scene
        // loads.
        Engine.Run(2 / 60f);
        Assert.Equal("Trippy", Engine.SceneName);
    }

    [Fact]
    public void TheConductorKeepsTheBeatFromTheAudioClock()
    {
        Load("Trippy");
        var conductor = Conductor.Instance;
        var grey = new Color(123 / 255f, 123 / 255f, 123 / 255f);
        Assert.True(conductor.GetComponent<AudioSource>().isPlaying);
        // At 21 frames the colour is still the grey; three frames later, at 0.4 s, it must have
        // changed, and 1.6 s after that it must differ again.
        Engine.Run(0.35f);
        Assert.Equal(grey, conductor.TestColor);
        Engine.Run(0.05f);
        var firstBeat = conductor.TestColor;
        Assert.NotEqual(grey, firstBeat);
        Engine.Run(1.6f);
        Assert.NotEqual(firstBeat, conductor.TestColor);
        // 2 s at 164 beats a minute is 2 × 164 / 60 ≈ 5.467 beats: one completed 4-beat loop,
        // 1.467 beats into the next, and 1.467 / 4 ≈ 0.367 of it.
        float beats = 2f * 164 / 60;
        Assert.Equal(2f, conductor.SongPosition, 1e-3);
        Assert.Equal(beats, conductor.SongPositionInBeats, 1e-3);
        Assert.Equal(1, conductor.CompletedLoops);
        Assert.Equal(beats - 4, conductor.LoopPositionInBeats, 1e-3);
        Assert.Equal((beats - 4) / 4, conductor.LoopPositionInAnalog, 1e-3);
    }

    [Fact]
    public void TheSpinnerTurnsWithTheLoopInTheBeatsColour()
    {
        Load("Trippy");
        Engine.Run(1f);
        var spinner = Find<SyncedRotation>()[0];
        // At, say, 0.367 of the loop the spinner's z should be about 132 degrees.
        Assert.Equal(360 * Conductor.Instance.LoopPositionInAnalog, spinner.transform.rotation.eulerAngles.z, 0.01);
        Assert.Equal(Conductor.Instance.TestColor, spinner.GetComponent<Renderer>().material.GetColor("_BaseColor"));
    }

    [Fact]
    public void NotesSpawnOnTheLevelsBeatsAndFlyThreeUnitsABeat()
    {
        Load("Trippy");
        RunUntil(() => Notes.Count > 0, 0.1f);
        Assert.Equal(NoteSpwaner.Instance.transform.position.z, Assert.Single(Notes).transform.position.z);
        Engine.Run(1.2f);
        Assert.Equal(4, Notes.Count);
        // Sorted by z, nearest first, the queue keeps the order the notes came in, as all of them
        // fly toward negative z at one speed.
        Assert.Equal(Notes.OrderBy(n => n.transform.position.z), Notes);
        foreach (var note in Notes)
        {
            Assert.InRange(note.transform.position.x, -1.25f, 1.25f);
            Assert.InRange(note.transform.position.y, -0.75f, 1.75f);
            Assert.Equal(note.Key == ControllerKey.A ? Color.green : Color.red, note.GetComponent<Renderer>().material.GetColor("_BaseColor"));
        }
        float z = Notes[0].transform.position.z, beat = Conductor.Instance.SongPositionInBeats;
        Engine.Frame();
        // One frame at 164 beats a minute is 164 / 3600 ≈ 0.0456 beats, so the note should come
        // about 0.137 units nearer.
        Assert.Equal(z - 3 * (Conductor.Instance.SongPositionInBeats - beat), Notes[0].transform.position.z, 1e-3);
    }

    [Fact]
    public void TheOldestNotesButtonScoresAndRemovesIt()
    {
        Load("Trippy");
        OnlyNotes();
        var note = FirstNote();
        int health = Health.CurrentHealth;
        Engine.Press(Button(note));
        Engine.Frame();
        Assert.DoesNotContain(note, Notes);
        Assert.DoesNotContain(note, Find<Note>());
        // The note is still near the spawner, far from the player, so the hit is only a bad one,
        // worth 1.
        Assert.Equal(health + 1, Health.CurrentHealth);
        Assert.Contains("Bad Hit", _log.ToString());
    }

    [Fact]
    public void ANoteTouchingThePlayerScoresAndOneReachingTheLineCosts()
    {
        Load("Trippy");
        OnlyNotes();
        Engine.Run(0.5f);
        Note caught = Notes[0], missed = Notes[1];
        // At x 0 and y 0 the caught note's 0.3 box meets the player's 0.5 box at the origin, which
        // needs under 0.4 apart on each axis; at x 5 the missed note passes the player but still
        // meets the 20-wide line at z −1.
        caught.transform.position = new Vector3(0, 0, caught.transform.position.z);
        missed.transform.position = new Vector3(5, 0, missed.transform.position.z);
        int health = Health.CurrentHealth;
        RunUntil(() => !Notes.Contains(caught), 4);
        Assert.Equal(health + 10, Health.CurrentHealth);
        Assert.Contains("Gotit", _log.ToString());
        RunUntil(() => !Notes.Contains(missed), 1);
        // Plus 10 for the catch and minus 10 for the miss leave the health where it began.
        Assert.Equal(health, Health.CurrentHealth);
        Assert.DoesNotContain(missed, Find<Note>());
    }

    [Fact]
    public void HealthDrainsToGameOverAndSevenSecondsLaterTheTitleLoads()
    {
        Load("Trippy");
        Engine.Run(1f);
        Assert.Equal("Health: 40", Health.Text.text);
        Assert.False(Health.GameOverSCreen.activeSelf);
        RunUntil(() => Health.GameOverSCreen.activeSelf, 15);
        Assert.True(Health.CurrentHealth <= 0);
        TheTitleLoadsSevenSecondsAfterTheScreen(0);
    }

    [Fact]
    public void TheLevelsEndShowsTheWinScreenAndSpawnsNoMore()
    {
        Load("Trippy");
        OnlyNotes();
        // With no drain and no rocks, 10000 health keeps missed notes from ending the game before
        // the level's end.
        Health.CurrentHealth = 10000;
        // Over 500 beats at 164 a minute is about 183 s, so 200 s allows for it.
        RunUntil(() => Health.WinScreen.activeSelf, 200);
        Assert.True(Conductor.Instance.SongPositionInBeats > 500);
        Engine.Run(3.5f);
        Assert.Empty(Notes);
        Assert.Empty(Find<Note>());
        TheTitleLoadsSevenSecondsAfterTheScreen(3.5f);
    }

    [Fact]
    public void RocksOfEveryPrefabFlyBackHurtThePlayerAndGo()
    {
        Load("Trippy");
        Health.LostHealthPerSecond = 0;
        Health.CurrentHealth = 1000;
        // Out of every rock's way, and no more notes.
        FirstNote().transform.position = new Vector3(0, 100, 24);
        NoteSpwaner.Instance.gameObject.SetActive(false);
        var spawner = Find<AsteroidSpawner>()[0];
        var seen = new List<(Asteroid rock, float time)>();
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            Engine.Frame();
            var live = Find<Asteroid>();
            foreach (var (rock, time) in seen)
            {
                // Each rock must stay live for 3 s after it is first seen and be gone just after,
                // with 0.01 s allowed either way.
                if (Time.time - time < 2.99f)
                    Assert.Contains(rock, live);
                if (Time.time - time > 3.01f)
                    Assert.DoesNotContain(rock, live);
            }
            foreach (var rock in live.Where(r => seen.All(s => s.rock != r)))
            {
                var position = rock.transform.position;
                Assert.Equal(spawner.transform.position.z, position.z);
                Assert.InRange(position.x, -2f, 3f);
                Assert.InRange(position.y, -1f, 1f);
                Assert.Equal(Vector3.back * 15, rock.GetComponent<Rigidbody>().velocity);
                Assert.NotEqual(Vector3.zero, rock.GetComponent<Rigidbody>().angularVelocity);
                // Only the first rock is moved onto the player, so at least one hit is sure; the
                // others keep their random place.
                if (seen.Count == 0)
                    rock.transform.position = new Vector3(0, 0, position.z);
                seen.Add((rock, Time.time));
            }
        }
        Assert.All(seen.Zip(seen.Skip(1), (a, b) => b.time - a.time), gap => Assert.InRange(gap, 0.9f, 2.02f));
        // Distinct clone names, sorted, must match the three prefabs in order, Rock 0(Clone) to
        // Rock 2(Clone), so every prefab was used.
        Assert.Equal(spawner.Assteroids.Select(a => a.name + "(Clone)"), seen.Select(s => s.rock.gameObject.name).Distinct().OrderBy(n => n));
        int moops = Regex.Matches(_log.ToString(), "Moop").Count;
        Assert.True(moops > 0);
        Assert.Equal(1000 - 10 * moops, Health.CurrentHealth);
    }

    [Fact]
    public void ARockStartsWithARandomSpinWithinItsTumble()
    {
        Load("Trippy");
        RunUntil(() => Find<Asteroid>().Length > 0, 2.1f);
        // One more frame, so the new rock's Start, sent at the start of the frame after it was
        // made, has run.
        Engine.Frame();
        var rotator = Find<RandomRotator>()[0];
        var tumble = (float)typeof(RandomRotator).GetField("tumble", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(rotator);
        // The lower bound shows a spin was given; the upper is the tumble of 5 that Scenes sets.
        Assert.InRange(rotator.GetComponent<Rigidbody>().angularVelocity.magnitude, 1e-6f, tumble);
    }

    [Fact]
    public void TheCharacterWobblesNearHome()
    {
        Load("Trippy");
        var player = Find<PiriSenpai>()[0].transform;
        var angles = new HashSet<float>();
        for (int i = 0; i < 120; i++)
        {
            Engine.Frame();
            Assert.InRange(player.position.x, -0.05f, 0.05f);
            Assert.InRange(player.position.y, -0.08f, 0.08f);
            Assert.Equal(0, player.position.z);
            angles.Add(player.rotation.eulerAngles.z);
        }
        Assert.NotEqual(Vector3.zero, player.position);
        Assert.True(angles.Count > 60);
    }

    [Theory]
    [InlineData(0.1f, "Perfect Hit", 10)]
    [InlineData(0.2f, "Good Hit", 5)]
    [InlineData(0.5f, "Bad Hit", 1)]
    public void AHitScoresByHowNearTheNoteIs(float z, string word, int bonus)
    {
        Load("Trippy");
        OnlyNotes();
        var note = FirstNote();
        // At (5, 5, z) the note is clear of the player's box, and its z of 0.5 or less keeps it
        // over 1 unit from the line, so only z decides the score.
        note.transform.position = new Vector3(5, 5, z);
        int health = Health.CurrentHealth;
        Engine.Press(Button(note));
        Engine.Frame();
        Assert.Equal(health + bonus, Health.CurrentHealth);
        Assert.Contains(word, _log.ToString());
    }

    [Fact]
    public void AWrongKeyOrAnEmptyQueueChangesNothing()
    {
        Load("Trippy");
        OnlyNotes();
        var note = FirstNote();
        int health = Health.CurrentHealth;
        Engine.Press(note.Key == ControllerKey.A ? "Fire2" : "Fire1");
        Engine.Frame();
        Assert.Equal(new[] { note }, Notes);
        Assert.Equal(health, Health.CurrentHealth);
        Engine.Press(Button(note));
        Engine.Frame();
        Assert.Empty(Notes);
        health = Health.CurrentHealth;
        Engine.Press("Fire1");
        Engine.Press("Fire2");
        Engine.Frame();
        Assert.Equal(health, Health.CurrentHealth);
        Assert.Single(Regex.Matches(_log.ToString(), "Hit"));
    }
}
