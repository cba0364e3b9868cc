/*
 * Asset data for an enemy: its firing sequence, its bullet prefab, and the clips played when it
 * fires and when it dies.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "EnemyDef", menuName = "EcksType/EnemyDef")]
public class EnemyDef : SpawnDef
{
    public ShootSequence shootSequence;
    public Bullet bullet;
    public AudioClip shoot;
    public AudioClip death;
}
