using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
    public int target = 60;
    // Start is called before the first frame update
    void Start()
    {
        // Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Re-applied every frame so a change to target takes effect.
        if (target != Application.targetFrameRate)
            Application.targetFrameRate = target;
    }
}
