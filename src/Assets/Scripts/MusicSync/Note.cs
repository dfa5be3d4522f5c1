/*
 * Moves a spawned note along z toward the player in step with the song, colors it by a random key,
 * and reports hits and misses to the health and spawner singletons. Position depends on the
 * conductor's beat position captured at Start.
 */
using UnityEngine;

public enum ControllerKey
{
    A, B
}

namespace Assets.Scripts.MusicSync
{
    public class Note : MonoBehaviour
    {
        int _loopsSinceStart = 0, _loopStart;
        private int BeatsPerUnit = 4;
        private int Speed = 3;
        public ControllerKey Key { get; private set; }
        Vector3 _startPos;
        float _startTime, _beatsTillDeath = 8;
        private void Start()
        {
            _startPos = transform.position;
            _startTime = Conductor.Instance.SongPositionInBeats;
            // Integer Random.Range excludes its maximum, so this yields only 0 or 1, that is A or
            // B.
            Key = (ControllerKey)Random.Range(0, 2);
            SetColor();
            _loopStart = Conductor.Instance.CompletedLoops;
        }
        void SetColor()
        {
            Color color = Key == ControllerKey.A ? Color.green : Color.red;
            this.GetComponent<Renderer>().material.SetColor("_BaseColor", color);
        }
        void Update()
        {
            if(Conductor.Instance.CompletedLoops - _loopStart != _loopsSinceStart)
            {
                _loopsSinceStart++;
            }
            float beatsSinceStart = Conductor.Instance.SongPositionInBeats - _startTime;
            // Position comes from elapsed beats, not frame time; with Speed 3, two beats after
            // spawn z is the start z minus 6.
            transform.position = new Vector3(transform.position.x, transform.position.y, _startPos.z - beatsSinceStart * Speed);
        }
        internal void WasHit()
        {
            var z = transform.position.z;
            // Lower z scores higher: z 0.1 gives 10, z 0.3 gives 5, and anything from 0.5 up gives
            // 1.
            if(z < 0.2f)
            { 
                HealthDings.Instance.NoteBonus(10);
                Debug.Log("Perfect Hit");
            }
            else if(z < 0.5f)
            {
                HealthDings.Instance.NoteBonus(5);
                Debug.Log("Good Hit");
            }
            else
            {
                HealthDings.Instance.NoteBonus(1);
                Debug.Log("Bad Hit");
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Touching the player awards the full 10, while reaching the note line counts as a
            // miss; both remove the note and call Play.
            if(other.tag.Equals("Player"))
            {
                NoteSpwaner.Instance.RemoveNote(this);
                NoteSpwaner.Instance.Play();
                HealthDings.Instance.NoteBonus(10);
                Debug.Log("Gotit");
            }
            if(other.tag.Equals("NoteLine"))
            {
                NoteSpwaner.Instance.RemoveNote(this);
                HealthDings.Instance.AssHit();
                NoteSpwaner.Instance.Play();
            }
        }
    }
}
