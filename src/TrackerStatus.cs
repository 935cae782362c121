/*
 * Each frame, hides the coin and base tracker objects when the player is within range of the coin
 * or base, and shows them otherwise. Exactly range away counts as outside, so the tracker shows.
 * The base is looked up once by the tag held in Base. The coin is looked up every frame by the tag
 * held in Coin, but only while no coin is carried, so during a carry the coin tracker keeps its
 * last state. FindWithTag returns null when no object has the tag, and reading its transform then
 * throws.
 */
using UnityEngine;

public class TrackerStatus : MonoBehaviour
{
    [SerializeField] public string Coin;
    [SerializeField] public GameObject tracker_Coin;
    [SerializeField] public string Base;
    [SerializeField] public GameObject tracker_Base;
    public float range;
    [SerializeField] public GameObject player;
    private Vector2 basePosition;
    // Start is called before the first frame update
    void Start()
    {
        basePosition = GetBasePosition();
    }

    // Update is called once per frame
    void Update()
    {
        SetTrackerStatus();
    }
    Vector2 GetBasePosition()
    {
        return GameObject.FindWithTag(Base).transform.position;
    }
    Vector2 GetCoinPosition()
    {
        return GameObject.FindWithTag(Coin).transform.position;
    }

    void SetTrackerStatus()
    {
        if (!Database.GetCoinStatus)
        {
            float fCoinDis= Vector2.Distance(GetCoinPosition(), player.transform.position);
            if ( fCoinDis< range)
            {
                tracker_Coin.SetActive(false);
            }
            else
            {
                tracker_Coin.SetActive(true);
            }
        }
       
        // The base position comes from Start, so a base that moves afterwards is still measured at
        // its first position.
        float fBaseDis = Vector2.Distance(basePosition, player.transform.position);
        if (fBaseDis < range )
        {
            tracker_Base.SetActive(false);
        }
        else
        {
            tracker_Base.SetActive(true);
        }
        
    }
}
