using UnityEngine;

/// <summary>
/// Spawns the Game scene's enemies from the two containers, and places the coin and the cooler
/// item. GameManager activates its object when a run gets ready.
/// </summary>
public class SpawnManager2 : MonoBehaviour
{
    /// <summary>
    /// The static methods act on the last SpawnManager2 that woke; calling one before any Awake
    /// throws.
    /// </summary>
    private static SpawnManager2 instance;

    [SerializeField] private GameObject player;
    [SerializeField] private GameObject coin;
    [SerializeField] private GameObject item_Cooler;
    [SerializeField] private GameObject enemyContainer;    // 100 chasers
    [SerializeField] private GameObject enemy1Container;   // 100 aimers
    [SerializeField] private GameObject deathEffect;       // left where an enemy goes
    [SerializeField] private float mapRadius;
    [SerializeField] private float spawnDistance;

    public static int enemySpawnRateFrame;                 // frames between two spawns
    private int frameCounter;

    private void Awake()
    {
        instance = this;
        // Read once at wake. Being public and static, it can be changed during a run and takes
        // effect from the next count.
        enemySpawnRateFrame = Database.EnemySpawnRate;
    }

    private void Update()
    {
        if (Database.GameStartFlag && !PauseScript.paused)
        {
            // Counts only while a run is on and not paused. At a rate of 60, enemies appear on
            // frames 60, 120 and so on; a rate of 1 or less spawns every frame.
            frameCounter++;
            if (frameCounter >= enemySpawnRateFrame)
            {
                frameCounter = 0;
                SpawnEnemy();
            }
        }
    }

    private void SpawnEnemy()
    {
        // A chaser when Random.value < EnemyRate: a rate of 0.7 picks chasers about 70% of the
        // time.
        Transform container = (Random.value < Database.EnemyRate ? enemyContainer : enemy1Container).transform;
        // The first hidden enemy is reused. When all 100 are out, nothing spawns and this
        // interval's spawn is lost.
        for (int i = 0; i < container.childCount; i++)
        {
            GameObject enemy = container.GetChild(i).gameObject;
            if (!enemy.activeSelf)
            {
                enemy.transform.position = GetSpawnPosition();
                enemy.SetActive(true);
                return;
            }
        }
    }

    // A point inside the map at spawnDistance from the player.
    private Vector3 GetSpawnPosition()
    {
        Vector3 playerPosition = player.transform.position;
        // Up to 30 random angles; a point on the circle about the player counts only within
        // mapRadius of the centre.
        for (int i = 0; i < 30; i++)
        {
            Vector3 position = playerPosition + Direction(Random.Range(0f, 360f)) * spawnDistance;
            if (position.magnitude < mapRadius)
            {
                return position;
            }
        }
        // Fallback: spawnDistance straight toward the centre. A player at (8, 0) with distance 6
        // gives (2, 0), while a player at the origin gets its own position, since a zero vector
        // normalises to zero.
        return playerPosition - playerPosition.normalized * spawnDistance;
    }

    // A random point inside the map, away from the base at its centre.
    private Vector3 GetItemPosition()
    {
        // With mapRadius 9, the distance from the centre lies between 4.5 and 9.
        return Direction(Random.Range(0f, 360f)) * Random.Range(mapRadius * 0.5f, mapRadius);
    }

    private static Vector3 Direction(float degrees)
    {
        return new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad), 0);
    }

    public static void SetCoins()
    {
        instance.coin.transform.position = instance.GetItemPosition();
        instance.coin.SetActive(true);
        TrackerUpdateManager.coinOnFlag = true;
    }

    public static void SetItem_Cooler()
    {
        instance.item_Cooler.transform.position = instance.GetItemPosition();
        instance.item_Cooler.SetActive(true);
    }

    public static void ActiveOffCoin()
    {
        instance.coin.SetActive(false);
    }

    public static void ActiveOffItem_Cooler()
    {
        instance.item_Cooler.SetActive(false);
    }

    public static void ActiveOffEnemy(int index)
    {
        instance.enemyContainer.transform.GetChild(index).gameObject.SetActive(false);
    }

    public static void ActiveOffEnemy1(int index)
    {
        instance.enemy1Container.transform.GetChild(index).gameObject.SetActive(false);
    }

    public static GameObject FindEnemy(int index)
    {
        return instance.enemyContainer.transform.GetChild(index).gameObject;
    }

    // A delivered coin clears the field: each enemy leaves its death effect.
    public static void ActiveOffAllEnemies()
    {
        instance.ActiveOffAll(instance.enemyContainer, true);
    }

    public static void ActiveOffAllEnemy1()
    {
        instance.ActiveOffAll(instance.enemy1Container, true);
    }

    public static void ActiveOffAllEnemies4Revive()
    {
        instance.ActiveOffAll(instance.enemyContainer, false);
    }

    public static void ActiveOffAllEnemy1_4Revive()
    {
        instance.ActiveOffAll(instance.enemy1Container, false);
    }

    private void ActiveOffAll(GameObject container, bool withEffect)
    {
        for (int i = 0; i < container.transform.childCount; i++)
        {
            GameObject enemy = container.transform.GetChild(i).gameObject;
            if (enemy.activeSelf)
            {
                if (withEffect)
                {
                    Instantiate(deathEffect, enemy.transform.position, Quaternion.identity);
                }
                enemy.SetActive(false);
            }
        }
    }
}
