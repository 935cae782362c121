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

    void SetPlayerData()
    {
        Database.Speed = float.Parse(speed.text);
        Database.Weight_Speed = float.Parse(r_Speed.text);                  
        Database.Accel = float.Parse(accel.text);
        Database.Decel = float.Parse(decel.text);                     
        Database.MaxMoveSpeed = float.Parse(maxMoveSpeed.text);
        Database.MaxRotationSpeed = float.Parse(maxRotationSpeed.text);
        Database.ScoreCount = float.Parse(scoreSpeed.text);
        Database.EnemySpeed = float.Parse(enemySpeed.text);
        Database.EnemyRate = float.Parse(enemyRate.text);
        Database.EnemyMaxSpeed = float.Parse(enemyMaxSpeed.text);
        Database.EnemySpawnRate = int.Parse(enemySpawnRate.text);
        Database.EnemySpawnRateIncrease = int.Parse(enemySpawnRateIncrease.text);
        Database.MaxEnemySpawnRateIncrease = int.Parse(maxEnemySpawnRateIncrease.text);
    }

    public void ClickGameStart()
    {
        SetPlayerData();
        SceneManager.LoadScene(GameConstants.SCENE_GAME);
    }

}
