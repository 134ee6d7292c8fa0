/*
 * Pairs an audio clip with the scene it is used in.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundOnScene
{
    public AudioClip Audio;

    public ScenesEnum scene;
}
