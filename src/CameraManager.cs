/*
 * Follows a target at a fixed depth and eases the orthographic zoom. Each frame it moves the
 * camera toward the target at speed units per second, then shrinks the view toward zoomInTarget
 * while Database.OverClockFlag is set and grows it toward zoomOutTarget otherwise.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    [SerializeField]
    public GameObject camera; // 카메라

    [SerializeField]
    public Transform target; // 따라가야 될 target

    private Camera gameCamera; // 줌인 아웃 해줄 변수

    public float speed = 5; // 카메라 움직이는 속도

    public int camera_Z = -100; // 카메라가 움직이는 위치

    public float zoomInTarget = 1.0f;
    public float zoomOutTarget = 1.5f;

    public float smooth_ZoomIn = 0.01f;
    public float smooth_ZoomOut = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        gameCamera = camera.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        camera.transform.position = Vector3.MoveTowards
        (camera.transform.position, GetTarget(), speed * Time.deltaTime);

        if(Database.OverClockFlag)
        {
            ZoomInCamera();
        }
        else
        {
            ZoomOutCamera();
        }
    }

    private Vector3 GetTarget()
    {
        return new Vector3(target.position.x, target.position.y, camera_Z);
    }

    private void ZoomInCamera()
    {
        // Zoom steps are per frame and not scaled by time: at 0.01 a frame, going from 1.5 to 1.0
        // takes 50 frames.
        gameCamera.orthographicSize -= smooth_ZoomIn;
        if (gameCamera.orthographicSize < zoomInTarget)
        {
            gameCamera.orthographicSize = zoomInTarget;
        }
    }

    private void ZoomOutCamera()
    {
        gameCamera.orthographicSize += smooth_ZoomOut;
        if (gameCamera.orthographicSize > zoomOutTarget)
        {
            gameCamera.orthographicSize = zoomOutTarget;
        }
    }
}
