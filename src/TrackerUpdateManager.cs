/*
 * Keeps tracker objects turned from the player toward a coin, a base object and two groups of 100
 * enemies, and hides each tracker when its target is near or inactive. Start builds four lists
 * from the children of four parent objects, pairing enemy i with tracker i by child position. Each
 * Update first sets rotations from the current positions, then starts a coroutine that sets
 * visibility after the frame ends. The angle field is shared scratch space rewritten by every
 * rotation. Distances are measured from the player, not from the tracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrackerUpdateManager : MonoBehaviour
{
    [SerializeField] private GameObject player;
    [SerializeField] private GameObject coin;
    [SerializeField] private GameObject coinTracker;
    [SerializeField] private float coinTracker_Range;
    [SerializeField] private GameObject cooler;
    [SerializeField] private GameObject baseTracker;
    [SerializeField] private float baseTracker_Range;
    [SerializeField] private GameObject enemyTrackers;
    [SerializeField] private GameObject enemy1Trackers;
    [SerializeField] private float enemyTracker_Range;
    [SerializeField] private GameObject enemy;
    [SerializeField] private GameObject enemy1;
    [SerializeField] private List<GameObject> listEnemyTrackers;
    [SerializeField] private List<GameObject> listEnemy1Trackers;
    [SerializeField] private List<GameObject> listEnemy;
    [SerializeField] private List<GameObject> listEnemy1;
    private float angle;
    /// <summary>
    /// When true, Update also rotates the coin tracker; its visibility is updated every frame
    /// either way.
    /// </summary>
    public static bool coinOnFlag = false;

    /// <summary>
    /// Fills the four lists before the first Update, which indexes them.
    /// </summary>
    private void Start()
    {
        SetEnemy();
        SetEnemy1();
        SetEnemyTrackers();
        SetEnemy1Trackers();
    }

    /// <summary>
    /// Copies the first 100 children of enemy in child order, and GetChild throws if there are
    /// fewer. Add appends, so the serialized list must start empty for element i to match child i
    /// of the other lists.
    /// </summary>
    private void SetEnemy()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject enemyObj = enemy.transform.GetChild(i).gameObject;
            listEnemy.Add(enemyObj);
        }
    }
    private void SetEnemy1()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject enemyObj = enemy1.transform.GetChild(i).gameObject;
            listEnemy1.Add(enemyObj);
        }
    }

    private void SetEnemyTrackers()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject enemyObj = enemyTrackers.transform.GetChild(i).gameObject;
            listEnemyTrackers.Add(enemyObj);
        }
    }

    private void SetEnemy1Trackers()
    {
        for (int i = 0; i < 100; i++)
        {
            GameObject enemyObj = enemy1Trackers.transform.GetChild(i).gameObject;
            listEnemy1Trackers.Add(enemyObj);
        }
    }

    /// <summary>
    /// Rotations are applied now, while visibility waits for the end of the frame through a new
    /// coroutine started on each Update; each coroutine runs once.
    /// </summary>
    private void Update()
    {
        if(coinOnFlag == true)
        {
            RotateCoinTracker();
        }    
        RotateBaseTracker();
        RotateEnemyTrackers();

        StartCoroutine(Wait1Frame());
    }

    IEnumerator Wait1Frame()
    {
        yield return new WaitForEndOfFrame();
        SetCoinTrackerStatus();
        SetBaseTrackerStatus();
        SetEnemyTrackersStatus();
    }

    private void RotateCoinTracker()
    {
        var direction = (Vector2)coin.transform.position - (Vector2)player.transform.position;
        // Vector2.Angle gives only 0 to 180, so a target below the player gets a negative angle: a
        // direction of (1, -1) yields 45, then -45, pointing down-right.
        angle = Vector2.Angle(direction, Vector2.right);
        if (direction.y < 0)
        {
            angle = -angle;
        }
        coinTracker.transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void RotateBaseTracker()
    {
        var direction = (Vector2)cooler.transform.position - (Vector2)player.transform.position;
        angle = Vector2.Angle(direction, Vector2.right);
        if (direction.y < 0)
        {
            angle = -angle;
        }
        baseTracker.transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    private void RotateEnemyTrackers()
    {

        // The bound is the tracker count, but listEnemy is read with the same index, so it must
        // hold at least as many items. Trackers of inactive enemies keep their last rotation.
        for (int i = 0; i < listEnemyTrackers.Count; i ++)
        {
            if (listEnemy[i].activeInHierarchy == true)
            {
                var direction = (Vector2)listEnemy[i].transform.position - (Vector2)player.transform.position;
                angle = Vector2.Angle(direction, Vector2.right);
                if (direction.y < 0)
                {
                    angle = -angle;
                }
                listEnemyTrackers[i].transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
        }
        for (int i = 0; i < listEnemy1Trackers.Count; i++)
        {
            if (listEnemy1[i].activeInHierarchy == true)
            {
                var direction = (Vector2)listEnemy1[i].transform.position - (Vector2)player.transform.position;
                angle = Vector2.Angle(direction, Vector2.right);
                if (direction.y < 0)
                {
                    angle = -angle;
                }
                listEnemy1Trackers[i].transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
        }
    }

    private void SetCoinTrackerStatus()
    {
        // Once Database.GetCoinStatus is true, the coin tracker stays hidden. Otherwise it shows
        // only at or beyond coinTracker_Range, since the check is strictly less than.
        if(Database.GetCoinStatus == false)
        {
            var distance = Vector2.Distance(coin.transform.position, player.transform.position);

            if (distance < coinTracker_Range)
            {
                coinTracker.SetActive(false);
            }
            else
            {
                coinTracker.SetActive(true);
            }
        }
        else
        {
            coinTracker.SetActive(false);
        }
    }

    private void SetBaseTrackerStatus()
    {
        // Follows the same rule as the coin tracker without the status check: with a range of 4,
        // the tracker is shown at distance 5 and hidden at 3.
        var distance = Vector2.Distance(cooler.transform.position, player.transform.position);

        if (distance < baseTracker_Range)
        {
            baseTracker.SetActive(false);
        }
        else
        {
            baseTracker.SetActive(true);
        }
    }

    private void SetEnemyTrackersStatus()
    {
        // A tracker is hidden when its enemy is inactive or closer than enemyTracker_Range; the
        // same range serves both enemy groups.
        for (int i = 0; i < listEnemyTrackers.Count; i++)
        {
            if (listEnemy[i].activeInHierarchy == true)
            {
                var distance = Vector2.Distance(listEnemy[i].transform.position, player.transform.position);

                if (distance < enemyTracker_Range)
                {
                    listEnemyTrackers[i].SetActive(false);
                }
                else
                {
                    listEnemyTrackers[i].SetActive(true);
                }
            }
            else
            {
                listEnemyTrackers[i].SetActive(false);
            }
        }
        for (int i = 0; i < listEnemy1Trackers.Count; i++)
        {
            if (listEnemy1[i].activeInHierarchy == true)
            {
                var distance = Vector2.Distance(listEnemy1[i].transform.position, player.transform.position);

                if (distance < enemyTracker_Range)
                {
                    listEnemy1Trackers[i].SetActive(false);
                }
                else
                {
                    listEnemy1Trackers[i].SetActive(true);
                }
            }
            else
            {
                listEnemy1Trackers[i].SetActive(false);
            }
        }
    }
}
