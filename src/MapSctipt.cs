using UnityEngine;

public class MapSctipt : MonoBehaviour
{
    [SerializeField] private AudioClip audEnemyHit;   // 적 Hit 효과음

    private AudioSource audSource;                    // 테두리 Block 효과음 출력

    private void Awake()
    {
        // This needs an AudioSource on the same object, and it only assigns the clip.
        audSource = gameObject.GetComponent<AudioSource>();
        audSource.clip = audEnemyHit;
    }
}
