/*
 * One spawn step: wait duration seconds, then spawn spawnDef once.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SpawnPattern", menuName = "EcksType/SpawnPattern")]
public class SpawnPattern : ScriptableObject
{
    public float duration;
    public SpawnDef spawnDef;
}
