/*
 * Steers pooled enemies toward the player each frame. Start caches the first 100 children of each
 * container, plus a list of 100 speeds indexed by sibling index. Update walks only the first
 * container's list: it turns and accelerates each active enemy and resets the speed of each
 * inactive one to zero. Overclock cuts turning and movement to a tenth and lengthens trails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class EnemyUpdateManager : MonoBehaviour
{
    [SerializeField]
    private GameObject EnemyContainer;

    [SerializeField]
    private GameObject Enemy1Container;

    [SerializeField]
    private List<GameObject> EnemyContainerList;

    [SerializeField]
    private List<GameObject> Enemy1ContainerList;

    [SerializeField]
    private GameObject Player;

    Rigidbody2D enemy_rb;

    TrailRenderer trail;

    [SerializeField]
    private List<float> speed;

    void Start()
    {
        SetEnemyList();
        SetEnemy1List();
        SetEnemySpeedList();
    }

    private void SetEnemyList()
    {
        // The container needs at least 100 children, because GetChild throws on an out-of-range
        // index.
        for (int i = 0; i < 100; i++)
        {
            GameObject enemy = EnemyContainer.transform.GetChild(i).gameObject;
            EnemyContainerList.Add(enemy);
        }
    }

    private void SetEnemy1List()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject enemy = Enemy1Container.transform.GetChild(i).gameObject;
            Enemy1ContainerList.Add(enemy);
        }
    }

    private void SetEnemySpeedList()
    {
        for (int i = 0; i < 100; i++)
        {
            speed.Add(0);
        }
    }

    void Update()
    {
        foreach (GameObject children in EnemyContainerList)
        {
            if (children.activeInHierarchy)
            {
                MoveEnemy(children);
                SetTrail(children);
            }
            else
            {
                // Speed slots are keyed by sibling index, so an enemy that is re-enabled starts
                // again from zero.
                speed[children.transform.GetSiblingIndex()] = 0;
            }
        }
    }

    void MoveEnemy(GameObject enemy)
    {
        enemy_rb = enemy.GetComponent<Rigidbody2D>();

        int index = enemy.transform.GetSiblingIndex();

        // Before the game starts nothing is written, so the rigidbody keeps its current velocity.
        if (Database.GameStartFlag)
        {
            Vector2 enemyToPlayerVector = (Vector2)enemy.transform.position - (Vector2)Player.transform.position;

            enemyToPlayerVector.Normalize();

            // The vector points from the player to the enemy. The sign of the z of its cross
            // product with the enemy's facing picks a fixed turn rate of either sign, and zero
            // stops the turning.
            float LeftOrRight = Vector3.Cross(enemyToPlayerVector, enemy.transform.right).z;

            
            if (!Database.OverClockFlag)
            {
                if (LeftOrRight > 0)
                {
                    enemy_rb.angularVelocity = 150f;
                }
                else if (LeftOrRight < 0)
                {
                    enemy_rb.angularVelocity = -150f;
                }
                else
                {
                    enemy_rb.angularVelocity = 0f;
                }
            }
            else
            {
                if (LeftOrRight > 0)
                {
                    enemy_rb.angularVelocity = 15f;
                }
                else if (LeftOrRight < 0)
                {
                    enemy_rb.angularVelocity = -15f;
                }
                else
                {
                    enemy_rb.angularVelocity = 0f;
                }
            }

            // Speed grows by EnemySpeed every frame and is capped at 1 + EnemyMaxSpeed. For
            // example, with EnemySpeed 0.01 and a max of 2, speed hits the cap of 3 after 300
            // frames.
            speed[index] += Database.EnemySpeed;
            if(speed[index] > 1.0f + Database.EnemyMaxSpeed)
            {
                speed[index] = 1.0f + Database.EnemyMaxSpeed;
            }

            if (!Database.OverClockFlag)
            {
                enemy_rb.velocity = enemy.transform.right * speed[index];
            }
            else
            {
                // Only the applied velocity is scaled down; the stored speed keeps rising, so the
                // enemy resumes at full speed when overclock ends.
                enemy_rb.velocity = enemy.transform.right * speed[index] * 0.1f;
            }
        }
    }

    void SetTrail(GameObject enemy)
    {
        trail = enemy.GetComponent<TrailRenderer>();

        if (!Database.OverClockFlag)
        {
            // The trail shrinks by 0.04 s a frame down to 1 s, or grows to at most 10 s, so going
            // from 1 s to 10 s takes 225 frames.
            trail.time -= 0.04f;
            if (trail.time < 1)
            {
                trail.time = 1.0f;
            }
        }
        else
        {
            trail.time += 0.04f;
            if (trail.time > 10)
            {
                trail.time = 10f;
            }
        }
    }
}
