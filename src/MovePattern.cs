/*
 * One movement leg, which Enemy follows along direction at speed for duration seconds of its own
 * time.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "MovePattern", menuName = "EcksType/MovePattern")]
public class MovePattern : ScriptableObject
{
    public float duration;
    public float speed;
    public Vector3 direction;
}
