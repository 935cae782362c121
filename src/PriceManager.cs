/*
 * Runs the market price. Every 2 seconds the price steps toward a target, and the target itself
 * drifts every 25 seconds. Every 10 seconds the price, target and other settings are saved to
 * PlayFab. While a save is in flight, Database.UpdateDataFlag makes SetMarketPrice only redraw the
 * price. Each nonzero step spawns a floating "+n" or "-n" label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

public class PriceManager : MonoBehaviour
{
    [SerializeField]
    private Text marketPrice;
    [SerializeField]
    GameObject priceUP;
    [SerializeField]
    GameObject priceDOWN;
    [SerializeField]
    GameObject floatingTextParent;

    public int min = 0;
    public int MAX = 0;
    int rndNum = 0;
    int rndWeight = 0;
    int rndCoinWeight = 0;
    

    private void Start()
    {
        marketPrice.text = Database.Price.ToString();
        
        // Timers first fire at 2, 10.2 and 45 seconds, so several price steps happen before the
        // first save or target change.
        InvokeRepeating("SetMarketPrice", 2, 2);
        InvokeRepeating("SavePrice", 10.2f, 10);
        InvokeRepeating("SetTargetPrice", 45, 25);
    }

    /// <summary>
    /// Raises UpdateDataFlag before sending and clears it when the update callback runs, so no
    /// price step lands between reading the values and the save finishing.
    /// </summary>
    void SavePrice()
    {
        // 데이터 갱신 사용 True
        Database.UpdateDataFlag = true;
        
        UpdateDataBase updatePriceData = new UpdatingUserSetupData(Database.CardIndex.ToString(),Database.Price.ToString(),Database.PriceTarget.ToString(),
        TutorialManager.TutorialMode.ToString(),Database.OnBGM.ToString(), Database.OnSFX.ToString());
        updatePriceData.UpdateUserData((UpdateUserDataResult _result) =>
        {
            // 데이터 갱신 완료 후 False
            Database.UpdateDataFlag = false;
        });
    }

    void SetTargetPrice()
    {
        int target_rndWeight = 0;
        // Random.Range on ints excludes the max, so rnd is 1–99. Draws 71–99 raise the target by
        // 20–39, 51–70 lower it by 21–30, 21–50 raise it by 0–18 and 1–20 lower it by 2–19.
        int rnd = UnityEngine.Random.Range(1,100);
        if(rnd > 70)
        {
            target_rndWeight = UnityEngine.Random.Range(20,40);
        }
        else if(rnd > 50)
        {
            target_rndWeight = UnityEngine.Random.Range(-30,-20);
        }
        else if(rnd > 20)
        {
            target_rndWeight = UnityEngine.Random.Range(0, 19);
        }
        else if(rnd >= 0)
        {
            target_rndWeight = UnityEngine.Random.Range(-19, -1);
        }

        Database.PriceTarget += target_rndWeight;

        if(Database.PriceTarget < 35)
        {
            Database.PriceTarget = 35;
        }
        // The upper clamp runs last, so with MAX below 35 the target ends at MAX.
        if (Database.PriceTarget > MAX) 
        { 
            Database.PriceTarget = MAX; 
        }
    }

    void SetMarketPrice()
    {
        if(!Database.UpdateDataFlag)
        {
            // Below target the step is -6..17, biased upward; at or above it the step is -18..7,
            // biased downward.
            if(Database.Price < Database.PriceTarget)
            {
                rndWeight = UnityEngine.Random.Range(-6,18);
            }
            else if(Database.Price >= Database.PriceTarget)
            {
                rndWeight = UnityEngine.Random.Range(-18,8);
            }


            // 보유 코인에 따른 가격 가중치 조절
            if(Database.Coin < 10)
            {
                rndCoinWeight = 2;
            }
            else if(Database.Coin >= 10 && Database.Coin < 50)
            {
                rndCoinWeight = 1;
            }
            else if(Database.Coin >= 50 && Database.Coin < 200)
            {
                rndCoinWeight = 0;
            }
            else if(Database.Coin >= 200 && Database.Coin < 1000)
            {
                rndCoinWeight = -1;
            }
            else if(Database.Coin >= 1000)
            {
                rndCoinWeight = -2;
            }

            // Example: price 40, target 60, draw 5 and 300 coins (weight -1) give rndNum 4, a "+4"
            // label and a price of 44. A zero step spawns no label.
            rndNum = rndWeight + rndCoinWeight;
            
            if(rndNum > 0)
                {
                    GameObject go = Instantiate(priceUP, this.transform.position, Quaternion.identity, this.transform);

                    // Created under this transform, then moved under floatingTextParent so the
                    // labels collect there.
                    go.transform.parent = floatingTextParent.transform;

                    string val = "+" +Mathf.Abs(rndNum).ToString();
                    go.GetComponent<Text>().text = val; 
                }
                else if(rndNum < 0)
                {
                    GameObject go = Instantiate(priceDOWN, this.transform.position, Quaternion.identity, this.transform);

                    go.transform.parent = floatingTextParent.transform;

                    string val = "-" + Mathf.Abs(rndNum).ToString();
                    go.GetComponent<Text>().text = val; 
                }

            Database.Price += rndNum;

            if (Database.Price >= MAX)
            {
                Database.Price = MAX;
            }
            if (Database.Price <= min)
            {
                Database.Price = min;
            }

            marketPrice.text = Database.Price.ToString();
        }
        else
        {
            marketPrice.text = Database.Price.ToString();
        }
    }



}
