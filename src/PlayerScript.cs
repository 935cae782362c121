/*
 * Drives the player in a run. Each frame it shows the carried-coin marker while
 * Database.GetCoinStatus is set, and it raises or lowers the red alpha of every heat panel
 * depending on whether the player is inside the base. Trigger contacts move the run forward:
 * touching a coin marks it as carried; entering the base with a coin scores a combo and the coin
 * count; touching an enemy or the outline ends the run; a cooler item resets the heat.
 * inCoolerFlag starts true, so heat only begins to build after OnTriggerExit2D sees the player
 * leave the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PlayerScript : MonoBehaviour
{
    [SerializeField] GameObject txtCombo;
    [SerializeField] AudioSource audGetCoin;
    [SerializeField] AudioSource audGetItem_Cooler;
    [SerializeField] GameObject pt_Death;
    [SerializeField] GameObject coin;
    [SerializeField] List<GameObject> heatPanel;
    [SerializeField] ParticleSystem pt_GetCoin_0;
    [SerializeField] ParticleSystem pt_GetCoin_1;
    [SerializeField] SpriteRenderer player;
    [SerializeField] SpriteRenderer light;
    [SerializeField] TrailRenderer trail;
    [SerializeField] List<Sprite> playerSprite;
    [SerializeField] List<Color> playerSprite_color;
    Animator anim;
    float red;
    bool inCoolerFlag = true;
    /// <summary>
    /// Heat added per frame: 0.001 takes 1000 frames to go from 0 to full, about 16.7 seconds at 60
    /// fps.
    /// </summary>
    float redSpeed = 0.001f;
    /// <summary>
    /// Heat removed per frame inside the base: 0.04 clears full heat in 25 frames.
    /// </summary>
    float coolSpeed = 0.04f;
    // Start is called before the first frame update
    void Start()
    {

        anim = gameObject.GetComponent<Animator>();
        SetTrophicCard();
    }
    void SetTrophicCard()
    {
        // Database.CardIndex must be a valid index in both playerSprite and playerSprite_color.
        player.sprite = playerSprite[Database.CardIndex];
        light.color = playerSprite_color[Database.CardIndex];
        trail.startColor = playerSprite_color[Database.CardIndex];
    }
    // Update is called once per frame
    void Update()
    {
        if(Database.GetCoinStatus)
        {
            coin.SetActive(true);
            
        }
        else
        {
            coin.SetActive(false);
        }
        if(!inCoolerFlag)
        {
            GettingHot();
        }
        else
        {
            BeCool();
        }
    }
    void GettingHot()
    {
        red += redSpeed;
        if(red>1)
        {
            red = 1;
        }
        // Every panel needs an Image; its alpha is set to red while the colour stays pure red.
        for(int i=0;i<heatPanel.Count;i++)
        {
            heatPanel[i].GetComponent<Image>().color = new Color(1, 0, 0, red);
        }
    }
    void BeCool()
    {
        red -= coolSpeed;
        if(red<0)
        {
            red = 0;
        }
        for (int i = 0; i < heatPanel.Count; i++)
        {
            heatPanel[i].GetComponent<Image>().color = new Color(1, 0, 0, red);
        }
    }
    /// <summary>
    /// The tags are checked in order and only the first match acts on a given contact.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.CompareTag("Coin"))
        {
            audGetCoin.Play();
            pt_GetCoin_0.Play();
            pt_GetCoin_1.Play();
            // These calls remove the coin from the field, turn off its tracker and record the
            // tutorial step before the carrying flag is set.
            SpawnManager2.ActiveOffCoin();
            TrackerUpdateManager.coinOnFlag = false;
            GameManager.tute_CoinGet = true;
            Database.GetCoinStatus = true;
        }
        else if(col.CompareTag("Enemy"))
        {            
            // The heat is zeroed here, and Update redraws the panels on the next frame.
            red = 0;
            Database.GameStartFlag = false;
            GameManager.playerDeath = true;
            pt_Death.GetComponent<Transform>().position = transform.position;
            pt_Death.SetActive(true);
            pt_Death.GetComponent<ParticleSystem>().Play();
            
        }
        else if(col.CompareTag("Base"))
        {
            inCoolerFlag = true;
            
            // Entering the base without a coin only stops the heat from building.
            if(Database.GetCoinStatus)
            {
                Database.Combo++;
                // The combo shows as text such as "x3"; SetAnimBool_Combo clears the animator flag
                // after one second.
                txtCombo.GetComponent<Text>().text = "x" + Database.Combo;
                txtCombo.GetComponent<Animator>().SetBool("Combo", true);
                StartCoroutine(SetAnimBool_Combo());
            
            GameManager.tute_CoinInsert = true;
                
                Database.GetCoinStatus = false;

                pt_GetCoin_0.Stop();
                pt_GetCoin_1.Stop();
                SpawnManager2.SetCoins();
                SpawnManager2.SetItem_Cooler();
                SpawnManager2.ActiveOffAllEnemies();
                SpawnManager2.ActiveOffAllEnemy1();

                OverClockManager.AddGauge(0.3f);

           Database.PlayerCoin += Database.CoinCount;
                // The cast truncates: with enemySpawnRateFrame 60 and EnemyMaxSpeed 2.7, 2 is
                // subtracted to give 58. The value is then held at
                // Database.MaxEnemySpawnRateIncrease or above.
                SpawnManager2.enemySpawnRateFrame -= (int)Database.EnemyMaxSpeed;
                if (SpawnManager2.enemySpawnRateFrame< Database.MaxEnemySpawnRateIncrease)
                {
                    SpawnManager2.enemySpawnRateFrame = Database.MaxEnemySpawnRateIncrease;
                }
            }
        }
        else if(col.CompareTag("OutLine"))
        {
            red = 0;
            Debug.Log("Out");
            Database.GameStartFlag = false;
            GameManager.playerDeath = true;
            pt_Death.GetComponent<Transform>().position = transform.position;
            pt_Death.SetActive(true);
            pt_Death.GetComponent<ParticleSystem>().Play();
        }
        else if(col.CompareTag("CoolerItem"))
        {
            Database.Combo++;
            txtCombo.GetComponent<Text>().text = "x" + Database.Combo;
            txtCombo.GetComponent<Animator>().SetBool("Combo", true);
            StartCoroutine(SetAnimBool_Combo());
            OverClockManager.AddGauge(1);
            // Cooler is set true here, and SetAnimBool sets it back to false after 0.5 seconds.
            anim.SetBool("Cooler",true);
            audGetItem_Cooler.Play();
            StartCoroutine(SetAnimBool());
            
            // Unlike the base path, this increase has no upper bound applied here.
            SpawnManager2.enemySpawnRateFrame += Database.EnemySpawnRateIncrease;
            red = 0;
            SpawnManager2.ActiveOffItem_Cooler();
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if(col.CompareTag("Base"))
        {
            // Leaving the base switches Update to GettingHot.
            inCoolerFlag = false;
        }
    }
    IEnumerator SetAnimBool()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("Cooler", false);
    }
    IEnumerator SetAnimBool_Combo()
    {
        yield return new WaitForSeconds(1f);
        txtCombo.GetComponent<Animator>().SetBool("Combo", false);
    }
}
