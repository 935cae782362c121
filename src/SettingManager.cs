/*
 * Settings screen for movement and enemy tuning values. Start copies the current Database values
 * into input fields. The start button parses text back into Database and then loads the game
 * scene. Values are read from the separate Text references, not from the InputFields that Start
 * fills. Any text that doesn't parse leaves the Database value as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

public class SettingManager : MonoBehaviour
{
    [SerializeField]
    Text speed;

    [SerializeField]
    Text r_Speed;

    [SerializeField]
    Text accel;

    [SerializeField]
    Text decel;

    [SerializeField]
    Text maxMoveSpeed;

    [SerializeField]
    Text maxRotationSpeed;

    [SerializeField]
    Text scoreSpeed;

    [SerializeField]
    Text enemySpeed;

    [SerializeField]
    Text enemyRate;

    [SerializeField]
    Text enemyMaxSpeed;

    [SerializeField]
    Text enemySpawnRate;

    [SerializeField]
    Text enemySpawnRateIncrease;

    [SerializeField]
    Text maxEnemySpawnRateIncrease;

    [SerializeField]
    InputField in_speed;   
    
    [SerializeField]
    InputField in_r_Speed;

    [SerializeField]
    InputField in_accel;

    [SerializeField]
    InputField in_decel;

    [SerializeField]
    InputField in_maxMoveSpeed;

    [SerializeField]
    InputField in_maxRotationSpeed;

    [SerializeField]
    InputField in_scoreSpeed;

    [SerializeField]
    InputField in_Enemyspeed;

    [SerializeField]
    InputField in_EnemyRate;

    [SerializeField]
    InputField in_EnemyMaxspeed;

    [SerializeField]
    InputField in_EnemySpawnRate;

    [SerializeField]
    InputField in_EnemySpawnRateIncrease;

    [SerializeField]
    InputField in_MaxEnemySpawnRateIncrease;

    [SerializeField]
    Button btnGameStart;

    private static SettingManager instance;

    public static SettingManager Instance {
		get{
			return instance;
		}
		
		set{
			instance = value;
		}
	}



    // Start is called before the first frame update
    void Start()
    {
        // Each field shows its Database value as text, so opening the screen without edits starts
        // from the values in use.
        in_speed.text = $"{Database.Speed}";
        in_r_Speed.text = $"{Database.Weight_Speed}";
        in_accel.text = $"{Database.Accel}";
        in_decel.text = $"{Database.Decel}";
        in_maxMoveSpeed.text = $"{Database.MaxMoveSpeed}";
        in_maxRotationSpeed.text = $"{Database.MaxRotationSpeed}";
        in_scoreSpeed.text = $"{Database.ScoreCount}";
        in_Enemyspeed.text = $"{Database.EnemySpeed}";
        in_EnemyRate.text = $"{Database.EnemyRate}";
        in_EnemyMaxspeed.text = $"{Database.EnemyMaxSpeed}";
        in_EnemySpawnRate.text = $"{Database.EnemySpawnRate}";
        in_EnemySpawnRateIncrease.text = $"{Database.EnemySpawnRateIncrease}";
        in_MaxEnemySpawnRateIncrease.text = $"{Database.MaxEnemySpawnRateIncrease}";
    }

    /// <summary>
    /// Each line picks the float or int Parse overload from the type of the Database value passed
    /// as current, so a setting keeps its type. For example, an int setting given "12.5" fails
    /// int.TryParse and stays unchanged.
    /// </summary>
    void SetPlayerData()
    {
        Database.Speed = Parse(speed.text, Database.Speed);
        Database.Weight_Speed = Parse(r_Speed.text, Database.Weight_Speed);                  
        Database.Accel = Parse(accel.text, Database.Accel);
        Database.Decel = Parse(decel.text, Database.Decel);                     
        Database.MaxMoveSpeed = Parse(maxMoveSpeed.text, Database.MaxMoveSpeed);
        Database.MaxRotationSpeed = Parse(maxRotationSpeed.text, Database.MaxRotationSpeed);
        Database.ScoreCount = Parse(scoreSpeed.text, Database.ScoreCount);
        Database.EnemySpeed = Parse(enemySpeed.text, Database.EnemySpeed);
        Database.EnemyRate = Parse(enemyRate.text, Database.EnemyRate);
        Database.EnemyMaxSpeed = Parse(enemyMaxSpeed.text, Database.EnemyMaxSpeed);
        Database.EnemySpawnRate = Parse(enemySpawnRate.text, Database.EnemySpawnRate);
        Database.EnemySpawnRateIncrease = Parse(enemySpawnRateIncrease.text, Database.EnemySpawnRateIncrease);
        Database.MaxEnemySpawnRateIncrease = Parse(maxEnemySpawnRateIncrease.text, Database.MaxEnemySpawnRateIncrease);
    }

    // A field left empty or holding no number keeps the current value.
    float Parse(string text, float current)
    {
        // TryParse follows the current culture's number format, so a decimal separator that format
        // doesn't use makes the field keep its old value.
        return float.TryParse(text, out float value) ? value : current;
    }

    int Parse(string text, int current)
    {
        return int.TryParse(text, out int value) ? value : current;
    }

    /// <summary>
    /// Values are written to Database before the game scene loads. Components there that read
    /// Database in Start, such as PlayerManager's SetPlayerData, therefore see them.
    /// </summary>
    public void ClickGameStart()
    {
        SetPlayerData();
        SceneManager.LoadScene(GameConstants.SCENE_GAME);
    }

}
