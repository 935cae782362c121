/*
 * Points this object toward a target and shows or hides a tracker object depending on how close
 * the player is to that target. The target string decides how the position is found, and the last
 * position found is kept in TempPosition.
 */
using UnityEngine;

public class TrackerManager : MonoBehaviour
{
    [SerializeField]
    public string target;
    [SerializeField]
    public GameObject tracker;
    public Transform player;
    public float range;
    public float angle;
    private Quaternion nowAngle;
    private Quaternion bfAngle = Quaternion.Euler(0, 0, 0);
    private float speed = 1;
    public static bool coinOnFlag = false;
    public Vector2 TempPosition;

    /// <summary>
    /// Turns this object about Z to face the target. Vector2.Angle is unsigned (0 to 180), so the
    /// sign is flipped when the target lies below: for a direction of (0, -1) the angle is 90 and
    /// becomes -90.
    /// </summary>
    private void RotateTracker()
    {
        var direction = GetTargetPosition() - (Vector2)transform.position;
        angle = Vector2.Angle(direction, Vector2.right);
        if (direction.y < 0)
        {
            angle = -angle;
        }

        transform.rotation = Quaternion.Euler(0, 0, angle);

        bfAngle = nowAngle;
    }

    private Vector2 GetTargetPosition()
    {
        // "Enemy" picks an enemy from SpawnManager2 by this object's sibling index. Any other
        // value is used as a tag, and if no active object has that tag, FindWithTag returns null
        // and the next line throws.
        if(target == "Enemy")
        {
            var enemy = SpawnManager2.FindEnemy(gameObject.transform.GetSiblingIndex());
            TempPosition = enemy.transform.position;
            return TempPosition;
        }
        else
        {
            var markingTarget = GameObject.FindWithTag(target);
            TempPosition = markingTarget.transform.position;
            return TempPosition;
        }
    }

    private Vector2 GetBasePosition()
    {
        return GameObject.FindWithTag("Base").transform.position;
    }

    private Vector2 GetCoinPosition()
    {
        return GameObject.FindWithTag("Coin").transform.position;
    }

    /// <summary>
    /// Hides the tracker while the player is closer than range and shows it otherwise. The coin
    /// tracker also stays hidden once Database.GetCoinStatus is true, and any other target value
    /// changes nothing.
    /// </summary>
    private void SetTrackerStatus()
    {
        if (target == "Base")
        {
            var distance = Vector2.Distance(GetTargetPosition(), player.transform.position);

            if (distance < range)
            {
                tracker.SetActive(false);
            }
            else
            {
                tracker.SetActive(true);
            }
        }
        else if(target == "Coin")
        {
            if (Database.GetCoinStatus == false)
            {
                var distance = Vector2.Distance(GetTargetPosition(), player.transform.position);

                if (distance < range)
                {
                    tracker.SetActive(false);
                }
                else
                {
                    tracker.SetActive(true);
                }
            }
            else
            {
                tracker.SetActive(false);
            }
        }
        else if (target == "Enemy")
        {
            var distance = Vector2.Distance(GetTargetPosition(), player.transform.position);

            if (distance < range)
            {
                tracker.SetActive(false);
            }
            else
            {
                tracker.SetActive(true);
            }
        }
    }
}
