/*
 * Each frame, starts the music source if the shared game-start flag is set and it is silent, else
 * stops it.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioScript : MonoBehaviour
{
    [SerializeField] AudioSource MusicSource;

    // Update is called once per frame
    void Update()
    {
        if(Database.GameStartFlag)
        {
            if(!MusicSource.isPlaying)
            {
                MusicSource.Play();
            }
        }
        else
        {
            MusicSource.Stop();
        }
    }
}
