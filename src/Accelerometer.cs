/*
 * Each frame this turns device tilt or joystick input into a heading and a step for a Rigidbody2D
 * player. Tilt readings pass through a calibration matrix and have a stored baseline subtracted,
 * so the pose the device held when play began counts as zero input. GetAccel and GetTiltAngle
 * always run first and fill mobileAccel and angle. Once Database.GameStartFlag is set,
 * RotatePlayer and MovePlayer read those fields, and SetLight reuses the distance that MovePlayer
 * leaves behind. Calibration runs once, on the first started frame, and is guarded by a static
 * flag.
 */
using UnityEngine;

public class Accelerometer : MonoBehaviour
{
    [SerializeField] Joystick joystick;
    [SerializeField] GameObject _light;
    [SerializeField] Vector3 mobileAccel = new Vector3(0, 0, 0);
    [SerializeField] float angle = 0;
    [SerializeField] float distance = 0;

    [SerializeField] float speed;
    [SerializeField] float maxDistance;
    [SerializeField] float MaxAngle;

    private Rigidbody2D rb;

    private Vector2 player_Move = Vector3.zero;
    private Vector2 target_Position = Vector2.zero;

    private float addedAngle = 0;
    private float addedDistance = 0;

    private TrailRenderer trail;

    /// <summary>
    /// Static, so one calibration is shared by every instance and lasts until something resets the
    /// flag.
    /// </summary>
    public static bool calibFlag = false;
    /// <summary>
    /// Color is a struct, so this holds a copy, and SetLight has to assign it back to the renderer.
    /// </summary>
    private Color render_Light;

    private Matrix4x4 calibrationMatrix;
    private Vector3 wantedDeadZone = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        trail = GetComponent<TrailRenderer>();
        render_Light = _light.GetComponent<SpriteRenderer>().color;

        SetData();
    }
    /// <summary>
    /// Overwrites the serialized MaxAngle, speed and maxDistance with values from Database, so
    /// Inspector values for these fields have no effect.
    /// </summary>
    private void SetData()
    {
        MaxAngle = Database.Speed;
        speed = Database.MaxMoveSpeed * Database.Weight_Speed;
        maxDistance = Database.MaxMoveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        GetAccel();
        GetTiltAngle();

        if (Database.GameStartFlag)
        {
            if(!calibFlag)
            {
                // On this frame, mobileAccel and angle were already computed through the previous
                // matrix. The new calibration only affects readings from the next frame.
                calibrateAccelerometer();
                GetZeroPosition(Input.acceleration);
            }
            RotatePlayer();
            MovePlayer();

            rb.MovePosition(player_Move);

            SetTrail();
            SetLight();
        }
    }

    //스와이프로 조작하지 않고, 조이스틱으로만 조종할 때 (튜토리얼)
    private void practiceMode()
    {
        angle = Vector2.Angle(new Vector2(joystick.Horizontal, joystick.Vertical), Vector2.right);
        if (joystick.Vertical < 0f)
        {
            angle = -angle;
        }

        transform.rotation = Quaternion.Euler(0f, 0f, angle);

        Vector2 temp;
        temp.x = joystick.Horizontal * 0.5f;
        temp.y = joystick.Vertical * 0.5f; //오차범위 삭제

        distance = Vector2.Distance(new Vector2(joystick.Horizontal * 0.5f, joystick.Vertical * 0.5f), Vector2.zero);
        if (Mathf.Abs(distance) > MaxAngle)
        {
            distance = MaxAngle;
            temp.x = distance * Mathf.Cos(angle * Mathf.Deg2Rad);
            temp.y = distance * Mathf.Sin(angle * Mathf.Deg2Rad);
        }
        target_Position = temp;
        player_Move = rb.position + target_Position * speed * Time.deltaTime;
    }

    private void calibrateAccelerometer()
    {
        wantedDeadZone = Input.acceleration;

        // Builds the rotation that takes straight-down (0,0,-1) to the current gravity reading.
        // Its inverse maps the current pose back onto (0,0,-1).
        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0, 0, -1), wantedDeadZone);
        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1, 1, 1));
        calibrationMatrix = matrix.inverse;

        calibFlag = true;
    }

    private Vector3 getAccelerometer(Vector3 accelerator)
    {
        return calibrationMatrix.MultiplyVector(accelerator);
    }
    
    private void GetZeroPosition(Vector3 accelerator)
    {
        Vector3 temp = calibrationMatrix.MultiplyVector(accelerator);

        // Rounds to hundredths, for example 0.127 becomes 0.13. GetAccel rounds the same way, so
        // the two values subtract consistently.
        Database.X = Mathf.Round(temp.x * 100) * 0.01f;
        Database.Y = Mathf.Round(temp.y * 100) * 0.01f;
        Database.Z = Mathf.Round(temp.z * 100) * 0.01f;
    }
    
    private void GetAccel()
    {
        Vector3 temp = getAccelerometer(Input.acceleration);

        mobileAccel =
            new Vector3(Mathf.Round(temp.x * 100) * 0.01f - Database.X,
            Mathf.Round(temp.y * 100) * 0.01f - Database.Y, 0);

        // Flips the y axis depending on the sign of the stored calibrated baseline z.
        if(Database.Z >= 0)
        {
            mobileAccel.y = -mobileAccel.y;
        }
    }

    private void GetTiltAngle()
    {
        if (Database.Mode_Tilt)
        {
            angle = Vector2.Angle(new Vector2(mobileAccel.x, mobileAccel.y), Vector2.right);
            if (mobileAccel.y < 0f)
            {
                angle = -angle;
            }
        }
        // If both modes are set, the joystick overwrites the tilt angle here, while RotatePlayer
        // and MovePlayer give tilt priority through else-if.
        if (Database.Mode_JoyStick)
        {
            angle = Vector2.Angle(new Vector2(joystick.Horizontal, joystick.Vertical), Vector2.right);
            if (joystick.Vertical < 0f)
            {
                angle = -angle;
            }
        }


    }


    //플레이어 회전
    private void RotatePlayer()
    {
        if(Database.Mode_Tilt)
        {
            // Below the threshold on both axes, the player keeps its last heading rather than
            // snapping to a noisy angle.
            if (Mathf.Abs(mobileAccel.x) > GameConstants.DEFAULT_ACCEL_THRESHOLD
                || Mathf.Abs(mobileAccel.y) > GameConstants.DEFAULT_ACCEL_THRESHOLD)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, angle);
            }
        }
        else if(Database.Mode_JoyStick)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
        
    }

    private void MovePlayer()
    {
        if (Database.Mode_Tilt)
        {
            Vector2 temp;
            temp.x = Mathf.Round(mobileAccel.x * 100) * 0.01f;
            temp.y = Mathf.Round(mobileAccel.y * 100) * 0.01f;

            distance = Vector2.Distance(new Vector2(mobileAccel.x, mobileAccel.y), Vector2.zero);
            // Clamps the step vector to length MaxAngle along angle. With MaxAngle 0.3 and input
            // (0.4, 0.3), distance 0.5 is clamped, giving (0.24, 0.18).
            if (Mathf.Abs(distance) > MaxAngle)
            {
                distance = MaxAngle;
                temp.x = distance * Mathf.Cos(angle * Mathf.Deg2Rad);
                temp.y = distance * Mathf.Sin(angle * Mathf.Deg2Rad);
            }

            target_Position = temp;
        }
        else if(Database.Mode_JoyStick)
        {
            Vector2 temp;
            temp.x = joystick.Horizontal * 0.5f;
            temp.y = joystick.Vertical * 0.5f; //오차범위 삭제

            distance = Vector2.Distance(new Vector2(joystick.Horizontal * 0.5f, joystick.Vertical * 0.5f), Vector2.zero);
            if (Mathf.Abs(distance) > MaxAngle)
            {
                distance = MaxAngle;
                temp.x = distance * Mathf.Cos(angle * Mathf.Deg2Rad);
                temp.y = distance * Mathf.Sin(angle * Mathf.Deg2Rad);
            }
            target_Position = temp;
        }

        // Overclock cuts the per-frame step to roughly a third.
        if(!Database.OverClockFlag)
            player_Move = rb.position + target_Position * speed * Time.deltaTime;
        else
            player_Move = rb.position + target_Position * speed * Time.deltaTime * 0.333f;


    }

    //트레일 렌더러 옵션 세팅
    private void SetTrail()
    {
        if (!Database.OverClockFlag)
        {
            // Changes by 0.08 per frame, not per second. Going from 2 to 6 takes 50 frames.
            trail.time -= 0.08f;
            if (trail.time < 2)
                trail.time = 2;
        }
        else
        {
            trail.time += 0.08f;
            if (trail.time > 6)
                trail.time = 6;
        }
    }

    //밝기 조정
    private void SetLight()
    {
        // When distance has been clamped, this ratio tops out at 1. Scale then runs from 0.02 to
        // 0.025 and alpha follows the same ratio.
        float temp = distance / MaxAngle;
        _light.transform.localScale = new Vector3(0.02f + temp * 0.005f, 0.02f + temp * 0.005f, 1);       
        render_Light.a = temp;
        _light.GetComponent<SpriteRenderer>().color = render_Light;
    }
}
