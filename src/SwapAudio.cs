/*
 * Plays, stops and sets the volume of the scene's AudioSources by name. Initialize must run first:
 * it fills a dictionary keyed by each source's object name, and Play, Stop and Resume look names
 * up there, logging a warning and doing nothing for an unknown name. Volume goes over Sources
 * directly and splits them into music and effects by the fixed MusicNames list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the scene's music and sounds by name (each AudioSource's object name).
/// </summary>
public class SwapAudio : Singleton<SwapAudio>
{
    public AudioSource[] Sources;

    static readonly string[] MusicNames = { "Menu", "Gameplay" };
    Dictionary<string, AudioSource> mD_Sources = new Dictionary<string, AudioSource>();

    public void Initialize()
    {
        mD_Sources.Clear();
        foreach (AudioSource source in Sources)
        {
            // Indexer assignment, so a repeated name keeps the last source instead of throwing.
            mD_Sources[source.name] = source;
        }
    }

    AudioSource Find(string name)
    {
        AudioSource source;
        if (!mD_Sources.TryGetValue(name, out source))
            Debug.LogWarning("Unknown sound " + name);
        return source;
    }

    public void Play(string name, bool loop)
    {
        AudioSource source = Find(name);
        if (source == null)
            return;
        source.loop = loop;
        source.Play();
    }

    public void Stop(string name)
    {
        AudioSource source = Find(name);
        if (source == null)
            return;
        source.Stop();
    }

    /// <summary>
    /// Plays it again only when it is not already playing, so looping music does not restart.
    /// </summary>
    public void Resume(string name)
    {
        AudioSource source = Find(name);
        if (source == null)
            return;
        if (!source.isPlaying)
            source.Play();
    }

    public void SetMusicVolume(float percent)
    {
        SetVolume(percent, true);
    }

    public void SetFXVolume(float percent)
    {
        SetVolume(percent, false);
    }

    void SetVolume(float percent, bool music)
    {
        foreach (AudioSource source in Sources)
        {
            // Example: SetMusicVolume(40) sets each source named Menu or Gameplay to 0.4, and
            // SetFXVolume sets every other source.
            bool isMusic = Array.IndexOf(MusicNames, source.name) >= 0;
            if (isMusic == music)
                source.volume = percent / 100f;
        }
    }
}
