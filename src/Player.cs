/*
 * Moves the player with the raw input axes and clamps it to the play area; during LoadingLevel it
 * steers back to the origin instead. It uses Game.playerDeltaTime, which ignores the game-over
 * slowdown applied to other objects. The invincibility power-up adds ten seconds per pickup. While
 * it runs, the sprite cycles through red, green and blue, hits are ignored, and touching an enemy
 * destroys that enemy. Otherwise a hit ends the game, but only during PlayingGame or
 * LevelComplete.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    public float speed = 1;
    public AudioClip death;

    public float invincibilityTimer;
    public bool IsInvincible { get { return invincibilityTimer > 0; } }
    SpriteRenderer spriteRenderer;
    Color[] colorList = new Color[] { Color.red, Color.green, Color.blue };
    int curColorIndex;
    Color destinationColor = Color.red;
    public float colorLerpTimestep = 0.125f; 

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }

        if(IsInvincible)
        {
            invincibilityTimer -= Game.playerDeltaTime;

            if(IsInvincible)
            {
                // Moves 12.5% of the remaining way toward the target color each frame, so it only
                // approaches it. Once == reports a match, the next color in the list becomes the
                // target.
                spriteRenderer.color = Color.Lerp(spriteRenderer.color, destinationColor, colorLerpTimestep);

                if(spriteRenderer.color == destinationColor)
                {
                    curColorIndex++;
                    curColorIndex %= colorList.Length;
                    destinationColor = colorList[curColorIndex];
                }
            }
            else
            {
                // The frame the timer crosses zero restores the normal tint.
                spriteRenderer.color = Color.white;
            }
        }

        float x;
        float y;

        if(Game.Instance.gameState == GameState.LoadingLevel)
        {
            Vector3 dir = Vector3.zero - transform.position;

            // The threshold stops the player once within 0.01 of the origin. Otherwise it moves at
            // speed units per second, for example 0.02 per 0.02 s frame at speed 1.
            if(dir.magnitude > 0.01f)
            {
                dir.Normalize();

                x = dir.x;
                y = dir.y;
            }
            else
            {
                x = 0;
                y = 0;
            }

        }
        else
        {
            x = Input.GetAxisRaw("Horizontal");
            y = Input.GetAxisRaw("Vertical");
        }

        Vector3 movement = new Vector3(x * speed * Game.playerDeltaTime, y * speed * Game.playerDeltaTime, 0);

        Vector3 dest = transform.position + movement;

        // Clamp to screen
        dest.x = Mathf.Clamp(dest.x, -3.3f, 3.3f);
        dest.y = Mathf.Clamp(dest.y, -1.9f, 1.9f);

        transform.position = dest;
    }

    public void PowerUp(PowerUpType powerUpType)
    {
        if(powerUpType == PowerUpType.Invincibility)
        {
            invincibilityTimer += 10;
        }
    }

    public void OnHit()
    {
        if(!IsInvincible)
        {
            if(Game.Instance.gameState == GameState.PlayingGame || Game.Instance.gameState == GameState.LevelComplete)
            {
                Game.StartGameOver();
                SoundEffectManager.PlaySoundEffect(death);
                Destroy(gameObject);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(IsInvincible)
        {
            Enemy enemy = collision.gameObject.GetComponent<Enemy>();
            if(enemy != null)
            {
                enemy.OnHit();
            }
        }
    }
}
