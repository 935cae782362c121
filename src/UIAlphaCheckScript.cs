using UnityEngine;

public class UIAlphaCheckScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Taps go through wherever the sprite's alpha is below 0.2. This needs a readable sprite
        // texture.
        gameObject.GetComponent<UnityEngine.UI.Image>().alphaHitTestMinimumThreshold = 0.2f;
    }
}
