/*
 * Ordered spawn steps that one trigger instance plays through once, without looping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SpawnSequence", menuName = "EcksType/SpawnSequence")]
public class SpawnSequence : ScriptableObject
{
    public List<SpawnPattern> spawnPatternList = new List<SpawnPattern>();
}
