/*
 * Plays one sound effect through the shared sound manager. A missing clip or a volume of zero or
 * less logs an error and plays nothing, and the step finishes on the first call in every case.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActionSound : MonoBehaviour
{
    public static bool PlaySound(AudioClip clip, float volume, float pitchMin, float pitchMax, MetaManagerAllScenes meta)
    {
        if (clip == null)
        {
            ManagerDebug.RecordError($"Missing an audioclip (PlaySound)!");
            return true;
        }

        if (volume <= 0)
        {
            ManagerDebug.RecordError($"Sound is silent (PlaySound)!");
            return true;
        }

        meta.managerSound.PlaySFX(clip, volume, pitchMin, pitchMax);

        return true;
    }

    public static bool PlayMusic(int trackNumber, bool loop, MetaManagerAllScenes meta)
    {
        return true;
    }
}
