/*
 * Polls the Fire1 and Fire2 buttons each frame and forwards presses as keys A and B to the
 * spawner's hit check.
 */
using Assets.Scripts.MusicSync;
using UnityEngine;

public class RhythmInput : MonoBehaviour
{
    private ControllerKey _controllerKey;
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            CastButton(ControllerKey.A);
        }
        if (Input.GetButtonDown("Fire2"))
        {
            CastButton(ControllerKey.B);
        }
    }

    void CastButton(ControllerKey key)
    {
        NoteSpwaner.Instance.HitNote(key);
    }
}
