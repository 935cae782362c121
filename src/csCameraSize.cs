using UnityEngine;

/// <summary>
/// Letterboxes the camera to the target aspect ratio.
/// </summary>
public class csCameraSize : MonoBehaviour
{

    public float tw = 1280, th = 720; // 목표 해상도 가로, 세로

    void Awake()
    {
        float chInvert = tw / th; // 해상도 비율 

        float cw = Screen.width; // 폰 해상도 가로
        float ch = Screen.height; // 폰 해상도 세로
        float cwich = cw / ch; // 폰 해상도 비율 

        float cwichGap = cwich - chInvert; // 해상도 차이 

        // Ratios within 0.01 count as equal.
        if (Mathf.Abs(cwichGap) <= 0.01f)
        {
            if (ch >= th) { ch = th; cw = tw; }
        }
        else if (cwichGap > 0) // 세로 Run
        {
            if (ch >= th) { ch = th; cw = ch * cwich; }
        }
        else  // 가로 Run
        {
            if (cw >= tw) { cw = tw; ch = cw / cwich; }
        }

        // Example: a 2560x1080 screen becomes 1706x720, so widthGap is about 0.75 and heightGap 1.
        float heightGap = Mathf.Min(1f, th * cw / tw / ch);  /// 세로 비율 
        float widthGap = Mathf.Min(1f, tw * ch / th / cw);   /// 가로 비율 

        // Centers the viewport, leaving equal bars on both sides.
        GetComponent<Camera>().rect = new Rect((1 - widthGap) * 0.5f, (1 - heightGap) * 0.5f, widthGap, heightGap);
        Screen.SetResolution((int)cw, (int)ch, true); /// 해상도 설정 
    }
}
