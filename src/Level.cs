/*
 * Plays the spawn schedule of one LevelDef. Level wraps each SpawnSequenceTrigger in a
 * SpawnSequenceTriggerInstance that owns a pattern index and a timer. Once the level clock passes
 * a trigger's start time, its instance waits out each pattern's duration, instantiates the
 * pattern's prefab at the trigger's location and hands it the SpawnDef through CompleteSpawn. When
 * every trigger has started and run out of patterns, Level tells Game the level is complete. The
 * clock advances only with Game.globalDeltaTime and only while Game keeps this object active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnSequenceTriggerInstance
{
    public SpawnSequenceTrigger spawnSequenceTrigger;
    int currentSpawnIndex;
    float spawnElapsedTimeSoFar;

    /// <summary>
    /// Returns true once the pattern list is exhausted, and at once for an empty list. A pattern
    /// spawns on the frame its timer reaches duration and is left on the next call. So durations of
    /// 1 and 0.5 spawn roughly 1 s and 1.5 s after the trigger starts.
    /// </summary>
    public bool UpdateSpawnSequence(float deltaTime)
    {
        SpawnPattern activeSpawnPattern = GetActiveSpawnPattern();

        if (activeSpawnPattern != null && IsSpawnComplete(activeSpawnPattern))
        {
            currentSpawnIndex++;
            spawnElapsedTimeSoFar = 0;

            activeSpawnPattern = GetActiveSpawnPattern();
        }

        if (activeSpawnPattern != null)
        {
            SpawnUpdate(activeSpawnPattern, deltaTime);
        }

        return (activeSpawnPattern == null);
    }

    void SpawnUpdate(SpawnPattern spawnPattern, float deltaTime)
    {
        spawnElapsedTimeSoFar += deltaTime;

        if (spawnElapsedTimeSoFar >= spawnPattern.duration)
        {
            SpawnItem(spawnPattern);
        }
    }
    
    void SpawnItem(SpawnPattern spawnPattern)
    {
        SpawnableItem item = GameObject.Instantiate(spawnPattern.spawnDef.spawnPrefab, spawnSequenceTrigger.spawnLocation, Quaternion.identity);
        item.CompleteSpawn(spawnPattern.spawnDef);
    }

    SpawnPattern GetActiveSpawnPattern()
    {
        SpawnPattern result = null;

        if (spawnSequenceTrigger.spawnSequence.spawnPatternList.Count > currentSpawnIndex)
        {
            result = spawnSequenceTrigger.spawnSequence.spawnPatternList[currentSpawnIndex];
        }

        return result;
    }

    bool IsSpawnComplete(SpawnPattern spawnPattern)
    {
        bool result = false;

        if (spawnElapsedTimeSoFar >= spawnPattern.duration)
        {
            result = true;
        }

        return result;
    }
}

[Serializable]
public class Level : MonoBehaviour
{
    List<SpawnSequenceTriggerInstance> spawnSequenceTriggerInstanceList = new List<SpawnSequenceTriggerInstance>();
    LevelDef levelDef;
    float elapsedSecondsSoFar;

    // Start is called before the first frame update
    public void Start()
    {
    }

    public void UpdateLevelDef(LevelDef levelDef)
    {
        this.levelDef = levelDef;
        elapsedSecondsSoFar = 0;
        // Drops the previous level's instances, so every trigger starts with its index and timer
        // at zero.
        spawnSequenceTriggerInstanceList.Clear();

        if (levelDef != null)
        {
            for (int i = 0; i < levelDef.spawnSequenceTriggerList.Count; i++)
            {
                spawnSequenceTriggerInstanceList.Add(
                    new SpawnSequenceTriggerInstance()
                    {
                        spawnSequenceTrigger = levelDef.spawnSequenceTriggerList[i]
                    });
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (levelDef != null)
        {
            float deltaTime = Game.globalDeltaTime;
            elapsedSecondsSoFar += deltaTime;

            bool levelComplete = true;
            for (int i = 0; i < spawnSequenceTriggerInstanceList.Count; i++)
            {
                SpawnSequenceTriggerInstance instance = spawnSequenceTriggerInstanceList[i];
                if (elapsedSecondsSoFar >= instance.spawnSequenceTrigger.elapsedSecondsTrigger)
                {
                    bool sequenceComplete = instance.UpdateSpawnSequence(deltaTime);
                    // The &= keeps calling every started sequence each frame, even after one
                    // reports it is unfinished.
                    levelComplete &= sequenceComplete;
                }
                else
                {
                    levelComplete = false;
                }
            }

            // This is also true at once for a level with no triggers.
            if (levelComplete)
            {
                Game.Instance.ChangeGameState(GameState.LevelComplete);
            }
        }
    }
}
