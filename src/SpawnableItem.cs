using UnityEngine;

public class SpawnableItem : MonoBehaviour
{
    public SpawnDef spawnDef;
    /// <summary>
    /// This is left-drift units per second on the scaled clock, so items freeze during the
    /// game-over fade.
    /// </summary>
    public float speed = 0.4f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    public virtual void Update()
    {        
        float x = -1f;
        float y = 0;

        // The y term uses the unscaled delta, but y is zero.
        Vector3 movement = new Vector3(x * speed * Game.globalDeltaTime, y * speed * Time.deltaTime, 0);

        transform.position += movement;
    }   

    /// <summary>
    /// The spawner calls this right after Instantiate, before Start, so overrides can read the def.
    /// </summary>
    public virtual void CompleteSpawn(SpawnDef spawnDef)
    {
        this.spawnDef = spawnDef;
    }
}
