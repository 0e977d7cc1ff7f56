/*
 * Asset bundling audio clips, each tagged play once, loop or fade out. It also holds a flag and an
 * integer for an ambient track, plus separate volume multipliers for music and ambience, both
 * defaulting to 1.
 */
using System.Collections.Generic;
using UnityEngine;

#region Main Script

[CreateAssetMenu(fileName = "NewMusicPack", menuName = "Custom/Music Pack", order = 1000)]
public class CSMusicPack : ScriptableObject
{
    public List<MusicTrack> tracks;

    [Header("AMBIENT INFO")]
    public bool playAmbientTrack;
    public int ambientTrack;

    [Header("MUSIC TRACKS")]
    public float musicVolume = 1f;
    public float ambientTrackVolume = 1f;
}

#endregion
#region Helper Scripts


[System.Serializable]
public class MusicTrack
{
    public MusicTrackType musicTrackType;
    public AudioClip track;

    public enum MusicTrackType
    {
        PlayOnce,
        Loop,
        FadeOut,
    }
}
#endregion
