/*
 * Keeps one persistent holder of a tutorial mode number across scene loads. Later copies destroy
 * themselves in Start, and the static TutorialMode reads and writes the first instance's
 * serialized value.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    [SerializeField] private int tutorialMode;
    private static TutorialManager instance;
    public static TutorialManager Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    public static int TutorialMode
    {
        get { return instance.tutorialMode; }
        set { instance.tutorialMode = value; }
    }


    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
