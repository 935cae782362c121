/*
 * A homing enemy that faces the Player-tagged object when it starts. When MoveEnemy is called, it
 * turns toward that object using physics angular velocity and moves along its facing direction,
 * getting faster each time. Touching a Base or OutLine collider hands the enemy to SpawnManager2
 * by its sibling index.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    [SerializeField] public Transform enemy;
    [SerializeField] public Rigidbody2D enemy_rb;
    public GameObject target;

    private TrailRenderer trail;
    private int framecounter;

    public float speed = 5f;
    public float rotatingSpeed = 10000f;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        trail = GetComponent<TrailRenderer>();

        RotateStart();
    }
    
    public void MoveEnemy()
    {
        framecounter = 0;
        // Nothing moves until Database.GameStartFlag is set.
        if (Database.GameStartFlag == true)
        {
            Vector2 pos = (Vector2)transform.position - (Vector2)target.transform.position;
            pos.Normalize();
            // The sign of this cross product's z sets the turn direction at full rotatingSpeed;
            // there is no turn only when it is exactly zero. OverClockFlag cuts both turning and
            // speed to a tenth.
            float crossPoint = Vector3.Cross(pos, transform.right).z;

            if (Database.OverClockFlag == false)
            {
                if (crossPoint > 0)
                {
                    enemy_rb.angularVelocity = rotatingSpeed;

                }
                else if (crossPoint < 0)
                {
                    enemy_rb.angularVelocity = -rotatingSpeed;

                }
                else
                {
                    enemy_rb.angularVelocity = 0f;
                }
            }
            else
            {
                if (crossPoint > 0)
                {
                    enemy_rb.angularVelocity = rotatingSpeed * 0.1f;
                }
                else if (crossPoint < 0)
                {
                    enemy_rb.angularVelocity = -rotatingSpeed * 0.1f;
                }
                else
                {
                    enemy_rb.angularVelocity = 0f;
                }
            }


            // speed grows by Database.EnemySpeed on every call, capped at Database.EnemyMaxSpeed.
            speed += Database.EnemySpeed;
            if (speed > Database.EnemyMaxSpeed)
            {
                speed = Database.EnemyMaxSpeed;
            }

            if(Database.OverClockFlag == false)
            {
                enemy_rb.velocity = transform.right * speed;
            }
            else
            {
                enemy_rb.velocity = transform.right * speed * 0.1f;
            }
            
        }
    }

    private void RotateStart()
    {
        Vector2 dir = target.transform.position - transform.position;
        // Vector2.Angle is unsigned (0 to 180), so the angle is negated when the target is below;
        // a target straight down gives 90, which becomes -90.
        float Angle = Vector2.Angle(dir, Vector2.right);
        if (dir.y < 0)
        {
            Angle = -Angle;
        }
        transform.rotation = Quaternion.Euler(0, 0, Angle);
    }

    private void SetTrail()
    {
        if (Database.OverClockFlag == false)
        {
            trail.time -= 0.04f;
            if (trail.time < 1f)
            {
                trail.time = 1f;
            }
        }
        else
        {
            trail.time += 0.04f;
            if (trail.time > 10f)
            {
                trail.time = 10f;
            }
        }

    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Base"))
        {
            SpawnManager2.ActiveOffEnemy(gameObject.transform.GetSiblingIndex());
        }
        else if (col.CompareTag("OutLine"))
        {
            SpawnManager2.ActiveOffEnemy(gameObject.transform.GetSiblingIndex());
        }
    }

}
