/*
 * Moves a projectile each frame along its direction at speed, scaled by Game.globalDeltaTime, and
 * destroys it once it leaves the play area. When its trigger touches anything other than its
 * shooter, it sends OnHit to that object and removes itself.
 */
using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 3;
    public GameObject shooter;
    public GameObject target;
    public Vector3 direction = Vector3.left;
    public float homingSensitivity = 0.5f;
    Team team;

    // Start is called before the first frame update
    public void Start()
    {
        team = GetComponent<Team>();
    }

    // Update is called once per frame
    public void Update()
    {   
        transform.position += direction * speed * Game.globalDeltaTime;

        if(transform.position.x < -3.5f || transform.position.x > 3.5f || transform.position.y < -2f || transform.position.y > 2f)
        {
            Destroy(gameObject);
        }
    }

    public void Shoot(GameObject shooter, GameObject target)
    {
        this.shooter = shooter;
        if(target != null)
        {
            this.target = target;
            // The aim is taken once, from the current position. With a null target the default
            // leftward direction stays.
            direction = target.transform.position - transform.position;
            direction.Normalize();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject != shooter)
        {
            collision.gameObject.SendMessage("OnHit");
            Destroy(gameObject);
        }
    }
}
