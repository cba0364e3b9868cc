/*
 * Asset holding the ordered levels that Game loads by index, ending after the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "GameDef", menuName = "EcksType/GameDef")]
public class GameDef : ScriptableObject
{
    public List<LevelDef> levelDefList = new List<LevelDef>();
}
