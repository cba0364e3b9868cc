/*
 * Asset listing the timed spawn triggers that make up one level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "LevelDef", menuName = "EcksType/LevelDef")]
public class LevelDef : ScriptableObject
{
    public List<SpawnSequenceTrigger> spawnSequenceTriggerList = new List<SpawnSequenceTrigger>();
}
