using UnityEngine;

public class PauseScript : MonoBehaviour
{
    [SerializeField] private AudioSource audClick;                // [버튼 효과음]
    [SerializeField] private AudioSource audBackGroundMusic_0;    // [배경 음악]
    [SerializeField] private AudioSource audBackGroundMusic_1;    // [배경 음악]
    
    [SerializeField] private GameObject pnlPause;                 // [일시정지 Canvas]

    /// <summary>
    /// Static, so it is shared by every instance and kept across scenes, and only these two methods
    /// set it.
    /// </summary>
    public static bool paused;                                    // 일시정지

    public void OnPauseClick()
    {
        audClick.Play();
        // Time.timeScale is global and survives scene loads, so it stays 0 until OnResumeClick
        // restores it.
        Time.timeScale = 0;                                       // 시간 정지
        pnlPause.SetActive(true);                                 // 일시정지 Panel Active
        paused = true;
    }

    public void OnResumeClick()
    {
        audClick.Play();
        pnlPause.SetActive(false);                                // 일시정지 Panel 비활성화
        Time.timeScale = 1;                                       // 시간 복귀
        paused = false;
    }
}
