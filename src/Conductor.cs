/*
 * Tracks playback position in beats from the audio DSP clock and picks a new random TestColor on
 * each full beat. Start sets the tempo with AddSong, which records the DSP start time, and then
 * starts playback. Update computes the beat values only while playing, so AddSong must run before
 * StartMusic for the timing to have a start reference.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Conductor : MonoBehaviour
{
    public static Conductor Instance;

    public float SongBpm;
    public float SecPerBeat;
    public float SongPosition;
    public float SongPositionInBeats;
    public float DspSongTime;
    public int CompletedLoops;
    public float LoopPositionInAnalog;
    public float LoopPositionInBeats { get; private set; }

    private AudioSource _musicSource;
    private bool _isPlaying;

    public float BeatsSinceLastFrame;

    private float BeatsPerLoop = 4f;

    public Color TestColor = new Color(123 / 255f, 123 / 255f, 123 / 255f);

    private float _lastFullBeat = 1;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _musicSource = GetComponent<AudioSource>();
        AddSong(164);
        StartMusic();
    }

    private void CalculateBeats()
    {
        // At the 164 BPM set in Start, a beat lasts 60 / 164, about 0.366 seconds.
        SecPerBeat = 60f / SongBpm;
        // Song position is measured against this DSP timestamp rather than frame time, so it
        // follows the audio clock.
        DspSongTime = (float) AudioSettings.dspTime;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!_isPlaying) return;
        CalculateBeatValues();

        // _lastFullBeat starts at 1, so the first color change comes when beat 1 is reached, and
        // then on each beat after that.
        if (SongPositionInBeats >= _lastFullBeat)
        {
            _lastFullBeat++;
            TestColor = Random.ColorHSV();
        }
    }

    private void CalculateBeatValues()
    {
        SongPosition = (float) (AudioSettings.dspTime - DspSongTime);
        var previousSongPos = SongPositionInBeats;
        SongPositionInBeats = SongPosition / SecPerBeat;
        BeatsSinceLastFrame = SongPositionInBeats - previousSongPos;

        // With 4 beats per loop, beat 9.2 gives two completed loops, a loop position of 1.2 beats
        // and an analog value of 0.3.
        if (SongPositionInBeats >= (CompletedLoops + 1) * BeatsPerLoop)
            CompletedLoops++;

        LoopPositionInBeats = SongPositionInBeats - CompletedLoops * BeatsPerLoop;
        LoopPositionInAnalog = LoopPositionInBeats / BeatsPerLoop;
    }

    public void AddSong(float bpm)
    {
        SongBpm = bpm;
        CalculateBeats();
    }

    public void StartMusic()
    {
        _musicSource.Play();
        _isPlaying = true;
    }
}
