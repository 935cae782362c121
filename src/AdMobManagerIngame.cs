/*
 * Runs the in-game rewarded-video button. Once the tutorial is over it asks AdMobManager to load a
 * video, and every frame it tints the button green or red by whether an ad is loaded. It also
 * polls AdMobManager.CompleteFlag; when the flag is raised it clears it, disables the button and
 * revives the player by clearing coins and enemies, resetting the enemy spawn rate, adding
 * overclock gauge and swapping the return panel for the mode-select panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdMobManagerIngame : MonoBehaviour
{
    [SerializeField]
    private AudioSource audClick;

    [SerializeField]
    private GameObject ADButton;

    [SerializeField]
    private GameObject SelectModePanel;

    [SerializeField]
    private GameObject ReturnPanel;

    void Start()
    {
        if (TutorialManager.TutorialMode == GameConstants.TUTORIAL_OVER) // 튜토리얼 끝났을때
        {
            AdMobManager.LoadVideoAD();
        }
    }

    void Update()
    {
        SetColor();
        GetReward();
    }

    private void SetColor()
    {
        if (AdMobManager.RewardBasedAd.IsLoaded())
        {
            ADButton.GetComponent<Image>().color = Color.green;
        }
        else
        {
            ADButton.GetComponent<Image>().color = Color.red;
        }
    }

    public void GetReward()
    {
        if (AdMobManager.CompleteFlag == true)
        {
            // The flag is cleared first so one completed ad revives exactly once.
            AdMobManager.CompleteFlag = false;
            ADButton.GetComponent<Button>().interactable = false;

            SetRevive();
        }
    }
    
    public void ShowAD()
    {
        AdMobManager.ShowVideoAD();
    }

    public void SetRevive()
    {
        TrackerUpdateManager.coinOnFlag = false;
        SpawnManager2.ActiveOffCoin();
        SpawnManager2.ActiveOffAllEnemies4Revive();

        SpawnManager2.ActiveOffAllEnemy1_4Revive(); // 부활할때 에너미1도 없애준다.

        SpawnManager2.enemySpawnRateFrame = Database.EnemySpawnRate;

        OverClockManager.AddGauge(1f);
        
        ReturnPanel.SetActive(false);
        SelectModePanel.SetActive(true);
    }
}
