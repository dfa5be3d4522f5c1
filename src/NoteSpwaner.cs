/*
 * Plays back a fixed list of beat gaps as spawned notes and judges key presses against the oldest
 * live note. Start builds the list and takes its first entry. Each Update compares the Conductor's
 * song position in beats with the whole beat of the previous spawn; once the gap is reached, it
 * instantiates the note prefab at a random spot, appends it to the live list and advances to the
 * next entry. A negative gap marks the end and makes every later Update report a win through
 * HealthDings. Input arrives through the static Instance: HitNote consumes the oldest note on a
 * matching key, and RemoveNote drops a given note.
 */
using Assets.Scripts.MusicSync;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// RhythmInput reaches this component only through the static Instance. If a scene held several
/// spawners, input would go to whichever one ran Awake last, while each would still spawn its own
/// notes.
/// </summary>
public class NoteSpwaner : MonoBehaviour
{
    private int _lastLoop = 0;
    /// <summary>
    /// Gaps in beats, built once in Start by GetLevel and read forward through _levelIndex. Nothing
    /// here changes the list after it is built.
    /// </summary>
    private List<NoteContainer> _level;
    /// <summary>
    /// Prefab cloned for each spawned note. Its root must carry a Note component, because the clone
    /// is read with GetComponent&lt;Note&gt;() and that result is stored and later dereferenced in
    /// HitNote and RemoveNote.
    /// </summary>
    public GameObject Note;
    /// <summary>
    /// Live notes in spawn order, so index 0 is the oldest note not yet hit or removed. Update only
    /// appends, and HitNote and RemoveNote only take out, which keeps that order.
    /// </summary>
    public List<Note> _notes;
    /// <summary>
    /// Assigned in Awake; the last instance to wake overwrites any earlier one.
    /// </summary>
    public static NoteSpwaner Instance;

    /// <summary>
    /// Song position at the previous spawn, truncated to a whole beat. It starts at 0, so the first
    /// gap is measured from beat 0.
    /// </summary>
    private float _lastNote = 0;
    /// <summary>
    /// Entry whose gap is being waited on. A negative TimeTillSpawn here ends the level.
    /// </summary>
    private NoteContainer _currentNote;
    /// <summary>
    /// Beats elapsed since _lastNote, recomputed at the top of every Update before the spawn test.
    /// </summary>
    private float _timeOnCurrentNote = 0;

    /// <summary>
    /// Index of the next entry GetNextContainer will hand out; it is 1 once Start has taken the
    /// first entry.
    /// </summary>
    private int _levelIndex;

    /// <summary>
    /// Setting Instance in Awake means it is assigned before any Start method of the same scene
    /// load runs, so other components can already use it in their own Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The level must exist before the first container is taken, because GetNextContainer
        // indexes straight into _level.
        _level = GetLevel();
        _currentNote = GetNextContainer();
    }

    /// <summary>
    /// Returns the entry at _levelIndex and moves the index on by one. It has no bounds check. The
    /// level's last entry must be negative, so that Update stops before asking past the end;
    /// otherwise the List indexer throws ArgumentOutOfRangeException.
    /// </summary>
    private NoteContainer GetNextContainer()
    {
        var container = _level[_levelIndex];
        _levelIndex++;
        return container;
    }

    void Update()
    {
        // The end check comes first and returns. Once the marker is current, GameWon is called
        // again on every following frame, and no further entry is read or spawned.
        if (_currentNote.TimeTillSpawn < 0)
        {
            HealthDings.Instance.GameWon();
            return;
        }
        // Example: the previous spawn stored beat 12 and the song is now at 13.4, which gives 1.4
        // beats. With a gap of 1 the note spawns this frame; with a gap of 2 it waits. At most one
        // note spawns per frame, and each gap counts from the actual spawn, so a late spawn shifts
        // every later note instead of being caught up.
        _timeOnCurrentNote = Conductor.Instance.SongPositionInBeats - _lastNote;
        if (
            _timeOnCurrentNote >= _currentNote.TimeTillSpawn)
        {
            // The clone has no parent and identity rotation, so the random position is in world
            // space.
            var note = Instantiate(Note, GetRandomPosition(), Quaternion.identity);
            // Appending keeps _notes in spawn order, which HitNote relies on when it takes
            // First().
            _notes.Add(note.GetComponent<Note>());

            _lastLoop = Conductor.Instance.CompletedLoops;
            // Truncating to a whole beat drops how late in the beat the spawn happened. Spawning
            // at 4.03 stores 4, so a following gap of 2 fires once the position reaches 6.0 rather
            // than 6.03, keeping notes on the beat grid.
            _lastNote = (int)Conductor.Instance.SongPositionInBeats;
            _timeOnCurrentNote = 0;
            // The next entry is taken only after _lastNote is stored, so its gap is measured from
            // this spawn.
            _currentNote = GetNextContainer();

        }
    }

    /// <summary>
    /// X falls in [-1.25, 1.25] and Y in [-0.75, 1.75]; the float overload of Random.Range includes
    /// both ends. Z is copied from the spawner, so every note sits in its depth plane.
    /// </summary>
    private Vector3 GetRandomPosition()
    {
        return new Vector3(Random.Range(-1.25f, 1.25f), Random.Range(-.75f, 1.75f), transform.position.z);
    }

    /// <summary>
    /// Only the oldest live note is tested. A matching key scores it through WasHit, then removes
    /// and destroys it. A wrong key or an empty list changes nothing, and a newer note with the
    /// matching key is never considered.
    /// </summary>
    internal void HitNote(ControllerKey key)
    {
        if (_notes.Count != 0)
        {
            var note = _notes.First();
            if (note.Key == key)
            {
                // WasHit runs before the note leaves the list and before Destroy is requested.
                note.WasHit();
                _notes.Remove(note);
                // Unity carries out Destroy at the end of the frame, but the note is already out
                // of _notes, so later calls in the same frame will not find it.
                Destroy(note.gameObject);
            }
        }
    }

    internal void Play()
    {

    }

    /// <summary>
    /// Removes the given note wherever it sits in the list and destroys its game object.
    /// List.Remove does nothing when the note is absent, but Destroy still runs on it.
    /// </summary>
    internal void RemoveNote(Note note)
    {
        _notes.Remove(note);
        Destroy(note.gameObject);
    }

    /// <summary>
    /// Builds the level as gaps in beats between successive spawns. It holds a 0 so the first note
    /// comes at beat 0, then 415 further gaps of 1, 2 or 4 beats, and a final -1 that Update treats
    /// as the end. That gives 416 notes in total.
    /// </summary>
    private List<NoteContainer> GetLevel()
    {
        var level = new List<NoteContainer>();
        // The first gap is 0 and _lastNote starts at 0, so this note spawns on the first frame the
        // song position is at or past beat 0.
        level.Add(new NoteContainer(0f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        // These are the only 4-beat gaps, giving three longer pauses near the start before the
        // level settles into 1- and 2-beat gaps.
        level.Add(new NoteContainer(4f));
        level.Add(new NoteContainer(4f));
        level.Add(new NoteContainer(4f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(2f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        level.Add(new NoteContainer(1f));
        // End marker. It must stay last and be the only negative value: any negative gap ends the
        // level at that point, and without one GetNextContainer would read past the end of the
        // list.
        level.Add(new NoteContainer(-1f));
        return level;
    }

    /// <summary>
    /// Holds one gap, in beats since the previous spawn, and is used only inside this class.
    /// TimeTillSpawn has a public setter, but nothing here changes it after construction.
    /// </summary>
    private class NoteContainer
    {
        public NoteContainer(float timeTillSpawn)
        {
            TimeTillSpawn = timeTillSpawn;
        }
        public float TimeTillSpawn { get; set; }
    }
}
