/*
 * Asset that wraps one audio clip so it can be referenced as data.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SoundEffect", menuName = "EcksType/SoundEffect")]
public class SoundEffect : ScriptableObject
{
    public AudioClip audioClip;
}
