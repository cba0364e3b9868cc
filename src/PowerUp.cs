using UnityEngine;

public class PowerUp : SpawnableItem
{
    public PowerUpType powerUpType;
    public AudioClip powerUpSound;

    // Start is called before the first frame update
    void Start()
    {
        // This overrides the base speed of 0.4 when the object starts, so values set in the
        // inspector are lost.
        speed = 0.8f;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Player p = collision.GetComponent<Player>();
        if(p != null)
        {
            p.PowerUp(powerUpType);
            // Destroy is deferred to the end of the frame, so the sound call after it still runs.
            GameObject.Destroy(gameObject);
            SoundEffectManager.PlaySoundEffect(powerUpSound);
        }
    }
}
