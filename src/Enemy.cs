/*
 * Drives an enemy from its EnemyDef. Each frame it drifts left, adds the offset from its current
 * movement pattern, advances its firing pattern, and is destroyed once it leaves the play area.
 * Movement and firing each keep their own index and timer over a pattern list. When a pattern's
 * time is used up, the next call moves on to the following pattern, wrapping if the sequence loops
 * and stopping when it runs out. The Player found at Start is the aim target, and a hit plays the
 * death clip and destroys the enemy.
 */
using UnityEngine;

public class Enemy : SpawnableItem
{
    public GameObject target;
    public EnemyDef enemyDef;

    private int currentMoveIndex;
    private float movementElapsedTimeSoFar;

    private int currentShootIndex;
    private float shootElapsedTimeSoFar;

    // Start is called before the first frame update
    void Start()
    {
        Player player = FindObjectOfType<Player>();

        if(player != null)
        {
            target = player.gameObject;
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        float x = -1f;
        float y = 0;

        Vector3 movement = new Vector3(x * speed * Game.globalDeltaTime, y * speed * Time.deltaTime, 0);

        transform.position += movement + GetMovement(Game.globalDeltaTime);
        ShootUpdate(Game.globalDeltaTime, gameObject, target);

        if(transform.position.x < -3.5f || transform.position.x > 3.5f || transform.position.y < -2f || transform.position.y > 2f)
        {
            Destroy(gameObject);
        }
    }

    public override void CompleteSpawn(SpawnDef spawnDef)
    {
        base.CompleteSpawn(spawnDef);
        // spawnDef must be an EnemyDef, because 'as' gives null for any other SpawnDef and the
        // pattern lookups read enemyDef every frame.
        this.enemyDef = spawnDef as EnemyDef;
    }

    public MovePattern GetActiveMovePattern()
    {
        MovePattern result = null;

        if(enemyDef.moveSequence.movePatternList.Count > currentMoveIndex)
        {
            result = enemyDef.moveSequence.movePatternList[currentMoveIndex];
        }

        return result;
    }

    public Vector3 GetMovement(float elapsedTime)
    {
        MovePattern activeMovePattern = GetActiveMovePattern();

        if(activeMovePattern != null && IsMovementComplete(activeMovePattern))
        {
            currentMoveIndex++;
            movementElapsedTimeSoFar = 0;

            if(enemyDef.moveSequence.loop)
            {
                // The list has at least one entry here, since a pattern was active. With three
                // patterns, finishing index 2 gives 3 % 3 = 0. Without loop the index runs past
                // the end and movement stops.
                currentMoveIndex %= enemyDef.moveSequence.movePatternList.Count;
            }

            activeMovePattern = GetActiveMovePattern();
        }

        if(activeMovePattern != null)
        {
            return GetMovement(activeMovePattern, elapsedTime);
        }

        return Vector3.zero;
    }

    public void ResetMovement()
    {
        movementElapsedTimeSoFar = 0;
    }
    
    public Vector3 GetMovement(MovePattern movePattern, float elapsedTime)
    {
        if(movementElapsedTimeSoFar < movePattern.duration)
        {
            movementElapsedTimeSoFar += elapsedTime;

            // Clamps the last step to the time left. With duration 2, 1.9 elapsed and a 0.3 frame,
            // the timer reaches 2.2, so only 0.1 is moved and the timer stops at 2. The overshoot
            // is not carried into the next pattern.
            if(movementElapsedTimeSoFar > movePattern.duration)
            {
                elapsedTime -= movementElapsedTimeSoFar - movePattern.duration;
                movementElapsedTimeSoFar = movePattern.duration;
            }

            return movePattern.direction * movePattern.speed * elapsedTime;
        }

        return Vector3.zero;
    }

    public bool IsMovementComplete(MovePattern movePattern)
    {
        bool result = false;

        if(movementElapsedTimeSoFar >= movePattern.duration)
        {
            result = true;
        }

        return result;
    }

    public ShootPattern GetActiveShootPattern()
    {
        ShootPattern result = null;

        if(enemyDef.shootSequence.shootPatternList.Count > currentShootIndex)
        {
            result = enemyDef.shootSequence.shootPatternList[currentShootIndex];
        }

        return result;
    }

    public void ShootUpdate(float elapsedTime, GameObject shooter, GameObject target)
    {
        ShootPattern activeShootPattern = GetActiveShootPattern();

        if(activeShootPattern != null && IsShootComplete(activeShootPattern))
        {
            currentShootIndex++;
            shootElapsedTimeSoFar = 0;

            if(enemyDef.shootSequence.loop)
            {
                currentShootIndex %= enemyDef.shootSequence.shootPatternList.Count;
            }

            activeShootPattern = GetActiveShootPattern();
        }

        if(activeShootPattern != null)
        {
            ShootUpdate(activeShootPattern, elapsedTime, shooter, target);
        }
    }

    public void ShootReset()
    {
        shootElapsedTimeSoFar = 0;
    }
    
    public void ShootUpdate(ShootPattern shootPattern, float elapsedTime, GameObject shooter, GameObject target)
    {
        shootElapsedTimeSoFar += elapsedTime;

        // Fires on the frame the timer reaches duration. On the next frame ShootUpdate sees the
        // pattern complete and moves on, so each pattern normally fires one bullet.
        if(shootElapsedTimeSoFar >= shootPattern.duration && shootPattern.fireAtSequenceEnd)
        {
            Shoot(shooter, target);
        }
    }

    void Shoot(GameObject shooter, GameObject target)
    {
        // The bullet spawns at the shooter and is aimed once at the target. A null target keeps
        // the bullet's default direction.
        Bullet b = Instantiate(enemyDef.bullet, shooter.transform.position, Quaternion.identity);
        b.Shoot(shooter, target);
        SoundEffectManager.PlaySoundEffect(enemyDef.shoot);
    }

    public bool IsShootComplete(ShootPattern shootPattern)
    {
        bool result = false;

        if(shootElapsedTimeSoFar >= shootPattern.duration)
        {
            result = true;
        }

        return result;
    }

    public void OnHit()
    {
        SoundEffectManager.PlaySoundEffect(enemyDef.death);
        Destroy(gameObject);
    }
}
