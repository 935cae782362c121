/*
 * An enemy that first aims, then dashes. While it aims, a red line grows and the enemy eases its
 * rotation toward the Player-tagged object. When the line reaches full length, the line is hidden
 * and enemyMoveStart switches Update to a straight dash at fixed speed. OverClockFlag slows both
 * phases, and the trail stretches while it is active. Touching Base or OutLine resets the aim
 * state and hands the enemy to SpawnManager2.
 */
using UnityEngine;

public class Enemy_1Script : MonoBehaviour
{
    [SerializeField] public Transform enemy;
    [SerializeField] public Rigidbody2D enemy_rb;
    [SerializeField] private GameObject fixedRedLine;
    [SerializeField] private GameObject redLine;
    public GameObject target;

    private TrailRenderer trail;
    public float currentAngle;
    private float angle;
    private Quaternion nowAngle;

    public bool enemyMoveStart;

    public float speed = 5f;
    public float rotatingSpeed = 100000f;

    private float redMaxScale = 0.5f;
    private float increaseScale = 0.008f;
    /// <summary>
    /// scale.y is the red line's current length; it grows from 0 up to redMaxScale while aiming.
    /// </summary>
    private Vector3 scale = new Vector3(5f, 0f, 1f);

    private Quaternion bfAngle = Quaternion.Euler(0, 0, 0);

    void Start()
    {
        redLine.transform.localScale = new Vector3(5f, 0f, 1f);
        target = GameObject.FindGameObjectWithTag("Player");
        trail = GetComponent<TrailRenderer>();

        RotateStart();
    }

    void Update()
    {
        SetTrail();
        if (enemyMoveStart == false)
        {
            Aiming();
            RotateEnemy();
        }
        else
        {
            MoveEnemy();
        }
    }

    private void RotateStart()
    {
        Vector2 dir = target.transform.position - transform.position;
        float Angle = Vector2.Angle(dir, Vector2.right);
        if (dir.y < 0)
        {
            Angle = -Angle;
        }
        transform.rotation = Quaternion.Euler(0, 0, Angle);
        angle = Angle;
    }

    private void RotateEnemy()
    {
        Vector2 dir = target.transform.position - transform.position;
        float Angle = Vector2.Angle(dir, Vector2.right);
        if (dir.y < 0)
        {
            Angle = -Angle;
        }

        // currentAngle 계산
        currentAngle = transform.localEulerAngles.z;
        // localEulerAngles.z runs from 0 to 360; values above 180 are mapped to -180..180 to match
        // Angle, so 300 becomes -60.
        if (transform.localEulerAngles.z > 180)
        {
            currentAngle = -(360 - transform.localEulerAngles.z);
        }

        // angle steps 0.4 degrees per frame while more than 0.5 degrees off and 0.05 when close.
        // The rotation is then lerped from the previous target by deltaTime, so it lags slightly
        // behind.
        if (Mathf.Abs(currentAngle - Angle) > 0.5f)
        {
            if (currentAngle < Angle)
            {
                angle += 0.4f;
            }
            else if (currentAngle > Angle)
            {
                angle -= 0.4f;
            }
        }
        else
        {
            if (currentAngle < Angle)
            {
                angle += 0.05f;
            }
            else if (currentAngle > Angle)
            {
                angle -= 0.05f;
            }
        }

        nowAngle = Quaternion.Euler(0, 0, angle);

        transform.rotation = Quaternion.Lerp(bfAngle, nowAngle, Time.deltaTime * 1f);

        bfAngle = nowAngle;
    }

    private void MoveEnemy()
    {
        // The dash speed is fixed at 10, or 1 under OverClockFlag, along the current facing.
        speed = 10f;

        if(Database.OverClockFlag == false)
        {
            enemy_rb.velocity = transform.right * speed;
        }
        else
        {
            enemy_rb.velocity = transform.right * speed * 0.1f;
        }
        
    }

    private void Aiming()
    {
        fixedRedLine.SetActive(true);
        redLine.SetActive(true);

        if (Database.OverClockFlag == false)
        {
            // At 0.008 per frame the line passes 0.5 after 63 frames; under OverClockFlag it takes
            // 625 frames.
            scale.y += increaseScale;
        }
        else
        {
            scale.y += increaseScale * 0.1f;
        }

        if (scale.y > redMaxScale)
        {
            scale.y = redMaxScale;
            fixedRedLine.SetActive(false);
            redLine.SetActive(false);
            enemyMoveStart = true;
        }

        redLine.transform.localScale = scale;
    }

    private void SetTrail()
    {
        if (Database.OverClockFlag == false)
        {
            trail.time -= 0.04f;
            if(trail.time < 1f)
            {
                trail.time = 1f;
            }
        }
        else
        {
            trail.time += 0.04f;
            if(trail.time > 10f)
            {
                trail.time = 10f;
            }
        }
        
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.CompareTag("Base"))
        {
            // Resetting these means the enemy starts in the aiming phase again if it is enabled
            // later.
            scale.y = 0;
            enemyMoveStart = false;
            SpawnManager2.ActiveOffEnemy1(gameObject.transform.GetSiblingIndex());
        }
        else if (col.CompareTag("OutLine"))
        {
            scale.y = 0;
            enemyMoveStart = false;
            SpawnManager2.ActiveOffEnemy1(gameObject.transform.GetSiblingIndex());
        }
    }
}
