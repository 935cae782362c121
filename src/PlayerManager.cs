using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	private static PlayerManager instance;
	[SerializeField]
	public Transform player;
	[SerializeField]
	public Rigidbody2D player_rb;

	public float rotate;				// manager에 반영
	public float rotate_sum;			// manager에 반영
	public float playerAccel;			// Manager에 반영
	public float playerSpeed;			// Manager에 반영

	private int score;					// Manager에 반영

	private Vector3 target;
	[SerializeField]
	public float speed = 5f;
	[SerializeField]
	public float accel = 0.1f;
	[SerializeField]
	public float decel = 0.1f;
	[SerializeField]
	public float r_speed = 0.01f;
	[SerializeField]
	public float scoreSpeed = 5f;
	public float maxMoveSpeed = 5f;
	public float maxRotationSpeed = 1f;

	public float angle;
	
	public float x;								// manager에 반영
	public float y;								// manager에 반영
	public bool f_Left;							// manager에 반영
	public bool f_Right;						// manager에 반영
	public float deltaTime;						// manager에 반영
	public float getTime;						// manager에 반영

	public static PlayerManager Instance {
		get{
			return instance;
		}
		
		set{
			instance = value;
		}
	}

	/// <summary>
	/// Database values replace the inspector defaults before playerSpeed and playerAccel are seeded
	/// from them.
	/// </summary>
	void Start () {
		SetPlayerData();
		playerSpeed = speed;
		playerAccel = accel;
	}
	
	void Update () {
		RotatePlayer();
		SpeedController();
	}

	/// <summary>
	/// Speed is worked out in Update, and velocity is applied here at the physics step.
	/// </summary>
	void FixedUpdate () 
	{
		MovePlayer();
	}


	void RotatePlayer()
	{
		if (f_Left == true)
		{
            // While a button is held, the turn rate grows by r_speed each frame up to
            // maxRotationSpeed. Reaching the cap switches to deceleration. Holding both buttons
            // makes the two steps cancel.
            angle += r_speed;											// 회전 가속도
			if(angle > maxRotationSpeed)										// 최대 회전 속도
			{
				angle = maxRotationSpeed;
				playerAccel = -Mathf.Abs(decel);							// 감속
			}
		}
		if (f_Right == true)
		{
			angle -= r_speed;											// -를 해줘서 음수로 만들어주기
			if(angle < -maxRotationSpeed)											// 최대 회전 속도
			{
				angle = -maxRotationSpeed;
				playerAccel = -Mathf.Abs(decel);							// 감속
			}
		}
		// Degrees turned per frame are angle × r_speed. With r_speed 0.01 and a full angle of 1,
		// that is 0.01 degrees.
		player.Rotate(0f,0f, angle * r_speed);							// angle값에 * r_speed 만큼을 회전 시켜준다!
		rotate = angle * r_speed;										// 위와같음

		rotate_sum += rotate;											// 누적값 Manager 변수에 대입
		Database.PlayerRotate = rotate_sum;
	}

	void SpeedController()
	{
		// ScoreManager raises PlayerScore, so each new integer score raises both the speed floor
		// and the cap by scoreSpeed.
		if(Database.PlayerScore != score)									// manager의 score와 score가 다르면
		{																	//
			SetMaxSpeed();													// SetMaxSpeed를 실행
		}
		deltaTime = Time.time - getTime;									// deltaTime에 Time,time - getTime값 넣기
																			// Update에서 경과한 시간을 의미한다!
		playerSpeed = playerSpeed + playerAccel;							// playerSpeed를 playerSpeed + playerAccel값으로 세팅
		
		// Speed is kept between speed and maxMoveSpeed, with the cap checked first.
		if(playerSpeed > maxMoveSpeed)										// playerSpeed가 MaxMoveSpeed보다 크면, 
		{																	// 최대 값으로 playerSpeed값 고정
			playerSpeed = maxMoveSpeed;
		}
		else if(playerSpeed < speed)										// playerSpeed가 speed보다 작으면,
		{																	// 기본 속도로 고정
			playerSpeed = speed;
		}

		Database.PlayerSpeed = playerSpeed;									// Manager에 playerSpeed값을 대입
	}

	void MovePlayer()
	{
		//플레이어의 정면 방향으로 플레이어를 이동
		player_rb.velocity = player.right * playerSpeed;
	}


	public void OnLeftButtonDown()														// 왼쪽 버튼 눌렀을 때
	{
		f_Left = true;																	// 왼쪽 버튼이 눌린 상태로 체크
		getTime = Time.time;													// getTime 에 Time.time을 넣어서, 
																						// 눌렀을 때 경과한 시간을 의미한다!
	}

	public void OnRightButtonDown()														// 오른쪽 버튼 눌렀을 때
	{
		f_Right = true;			
		getTime = Time.time;													// 오른쪽 버튼이 눌린 상태로 체크
	}

	public void OnLeftButtonUp()														// 왼쪽 버튼 눌렀다 떼었을 때
	{
		f_Left = false;																// 버튼이 떼어진 상태
		// Releasing a turn resets the turn rate to zero and restores positive acceleration.
		angle = 0;																	// angle 초기화
		playerAccel = Mathf.Abs(accel);												// 가속도를 accel로 초기화
		getTime = Time.time;													// getTime다시 갱신
	}

	public void OnRightButtonUp()														// 오른쪽 버튼 눌렀다 떼었을 때
	{
		f_Right = false;															// 버튼이 떼어진 상태
		angle = 0;
		playerAccel = Mathf.Abs(accel);
		getTime = Time.time;													// getTime다시 갱신
	}

	void SetMaxSpeed()
	{
		// With scoreSpeed 5 and a max of 5, the first score change gives 10 and the next gives 15.
		maxMoveSpeed = maxMoveSpeed + scoreSpeed;               			// maxMoveSpeed를 maxMoveSpeed + scoreSpeed값 으로 초기화
        Database.MaxMoveSpeed = maxMoveSpeed;								// manager의 maxMoveSpeed에 초기화 된 값 대입
		speed = speed + scoreSpeed;											// speed를 speed + scorSpeed값으로 초기화
		score = Database.PlayerScore;										// Manager의 score값 대입
	}

	void SetPlayerData()													// Manager에 있는 변수그대로 넣어주기
	{
	speed = Database.Speed;
	r_speed = Database.Weight_Speed;
	accel = Database.Accel;
	decel = Database.Decel;
	maxMoveSpeed = Database.MaxMoveSpeed;
	maxRotationSpeed = Database.MaxRotationSpeed;
	// scoreSpeed takes the same ScoreCount that ScoreManager adds each frame.
	scoreSpeed = Database.ScoreCount;
	}
}
