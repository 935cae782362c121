using UnityEngine;

public class EnemyDeathParticleScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Removes the effect object once its particle system has finished playing.
        if (gameObject.GetComponent<ParticleSystem>().isStopped == true)
        {
            Destroy(gameObject);
        }
    }
}
