/*
 * Ordered firing steps that Enemy plays in turn. Loop defaults to true, so firing repeats.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "ShootSequence", menuName = "EcksType/ShootSequence")]
public class ShootSequence : ScriptableObject
{
    public List<ShootPattern> shootPatternList = new List<ShootPattern>();
    public bool loop = true;
}
