/*
 * Shows tutorial panels through static calls on a single instance. Start keeps the first instance
 * and destroys the GameObject of any later one. Instance stays null until Start runs, so static
 * calls made earlier throw. Each Tutorial_N call activates one panel and sets
 * TutorialManager.TutorialMode. Earlier panels stay visible until Tutorial_Off hides panels 0 to
 * 11, so the list needs at least 12 entries.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;
public class TutorialSupporter : MonoBehaviour
{
    static TutorialSupporter instance;
    public static TutorialSupporter Instance {
        get {
            return instance;
        }
        set {
            instance = value;
        }
    }
    [SerializeField] List<GameObject> tutorialPanels;
    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    public static void Tutorial_1()
    {
        Instance.tutorialPanels[0].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_FIRST;
    }
    public static void Tutorial_2()
    {
        Instance.tutorialPanels[1].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_SECOND;
    }
    /// <summary>
    /// The Joy and Tilt variants set the same mode but show different panels, 2 and 3.
    /// </summary>
    public static void Tutorial_3_Joy()
    {
        Instance.tutorialPanels[2].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_THIRD;
    }
    public static void Tutorial_3_Tilt()
    {
        Instance.tutorialPanels[3].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_THIRD;
    }
    public static void Tutorial_4()
    {
        Instance.tutorialPanels[4].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_FOURTH;
    }
    public static void Tutorial_5()
    {
        Instance.tutorialPanels[5].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_FIFTH;
    }
    public static void Tutorial_6()
    {
        Instance.tutorialPanels[6].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_SIXTH;
    }
    public static void Tutorial_7()
    {
        Instance.tutorialPanels[7].SetActive(true);
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_SEVENTH;
    }
    public static void Tutorial_8()
    {
        Instance.tutorialPanels[8].SetActive(true);
        TutorialManager.TutorialMode = 8;
    }
    public static void Tutorial_9()
    {
        Instance.tutorialPanels[9].SetActive(true);
        TutorialManager.TutorialMode = 9;
    }
    public static void Tutorial_10()
    {
        Instance.tutorialPanels[10].SetActive(true);
        TutorialManager.TutorialMode = 10;
    }
    public static void Tutorial_11()
    {
        Instance.tutorialPanels[11].SetActive(true);
        // TutorialMode must be set before the save below, which writes its string form.
        TutorialManager.TutorialMode = GameConstants.TUTORIAL_OVER;

        // The flag stays true while the save is in progress; only the callback passed here clears
        // it.
        Database.UpdateDataFlag = true;
        // The values are passed in this order: card index, price, price target, tutorial mode, BGM
        // and SFX settings, each as a string.
        UpdateDataBase databaseUpdate = new UpdatingUserSetupData(
            Database.CardIndex.ToString(),
            Database.Price.ToString(),
            Database.PriceTarget.ToString(),
            TutorialManager.TutorialMode.ToString(),
            Database.OnBGM.ToString(),
            Database.OnSFX.ToString()
            );
        databaseUpdate.UpdateUserData((UpdateUserDataResult _result) =>
        {
            Database.UpdateDataFlag = false;
        });
    }
    public static void Tutorial_Off()
    {
        Instance.tutorialPanels[0].SetActive(false);
        Instance.tutorialPanels[1].SetActive(false);
        Instance.tutorialPanels[2].SetActive(false);
        Instance.tutorialPanels[3].SetActive(false);
        Instance.tutorialPanels[4].SetActive(false);
        Instance.tutorialPanels[5].SetActive(false);
        Instance.tutorialPanels[6].SetActive(false);
        Instance.tutorialPanels[7].SetActive(false);
        Instance.tutorialPanels[8].SetActive(false);
        Instance.tutorialPanels[9].SetActive(false);
        Instance.tutorialPanels[10].SetActive(false);
        Instance.tutorialPanels[11].SetActive(false);
    }
}
