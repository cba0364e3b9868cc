/*
 * The prefab that Level instantiates, and a movement sequence that Enemy reads.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SpawnDef", menuName = "EcksType/SpawnDef")]
public class SpawnDef : ScriptableObject
{
    public MoveSequence moveSequence;
    public SpawnableItem spawnPrefab;
}
