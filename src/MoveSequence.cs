/*
 * Ordered movement legs for Enemy. With loop set it wraps to the first leg; otherwise it stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "MoveSequence", menuName = "EcksType/MoveSequence")]
public class MoveSequence : ScriptableObject
{
    public List<MovePattern> movePatternList = new List<MovePattern>();
    public bool loop;
}
