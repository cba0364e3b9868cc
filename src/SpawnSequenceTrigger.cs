/*
 * Ties a spawn sequence to a place and a level time. Level starts the sequence once
 * elapsedSecondsTrigger seconds have passed, spawning at spawnLocation.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "SpawnSequenceTrigger", menuName = "EcksType/SpawnSequenceTrigger")]
public class SpawnSequenceTrigger : ScriptableObject
{
    public SpawnSequence spawnSequence;
    public Vector3 spawnLocation = new Vector3(2, 0, 0);
    public float elapsedSecondsTrigger;
    public void SpawnUpdate(float deltaTime)
    {
    }
}
