/*
 * Draws the overclock gauge and updates it every frame. The gauge drains while
 * Database.OverClockFlag is set and takes one pending refill queued through AddGauge, and it is
 * kept between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverClockManager : MonoBehaviour
{
    [SerializeField]
    Image imgPanel;
    [SerializeField]
    Image imgValue;
    [SerializeField]
    public float gaugeValue = 1;
    public float gaugeConsumtion;

    public static bool addFlag;
    public static float addAmount;
    static OverClockManager instance  = null;

    public static OverClockManager Instance {
        get{
            return instance;
        }
        set{
            instance = value;
        }
    }

    void Start()
    {
        // Higher overclock levels widen the panel and drain slower: with OverClock 2 the panel is
        // 0.6 wide and each frame removes 10/2*0.003 = 0.015.
        imgPanel.rectTransform.localScale = new Vector3(0.5f+Database.OverClock*0.05f,1,1);
        gaugeConsumtion = 10f/Database.OverClock*0.003f;
    }

    void Update()
    {
        SetGaugeValue();
        SetGauge();
    }

    void SetGaugeValue()
    {
        if(Database.OverClockFlag)
        {
            gaugeValue -= gaugeConsumtion;

            if(gaugeValue < 0)
            {
                gaugeValue = 0;
                Database.OverClockGaugeFlag = false;
            }
        }

        if(addFlag)
        {
            gaugeValue += addAmount;

            if(gaugeValue > 1)
            {
                gaugeValue = 1;
            }

            Database.OverClockGaugeFlag = true;
            addFlag = false;
        }
    }

    void SetGauge()
    {
        imgValue.rectTransform.localScale = new Vector3(gaugeValue,1,1);
    }

    /// <summary>
    /// Only queues the refill for the next Update; two calls before then keep just the last amount.
    /// </summary>
    public static void AddGauge(float amount)               // 추가해야하는 계기 생기면 Manager에서 참조해서 써욧!!!
    {
        addFlag = true;
        addAmount = amount;
    }
}
