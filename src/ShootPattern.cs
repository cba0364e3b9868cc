/*
 * One firing step: Enemy waits duration seconds, then fires once if fireAtSequenceEnd is set.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "ShootPattern", menuName = "EcksType/ShootPattern")]
public class ShootPattern : ScriptableObject
{
    public float speed;
    public float duration = 2.0f;
    public bool fireAtSequenceEnd = true;
}
