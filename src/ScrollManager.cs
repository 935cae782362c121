using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollManager : MonoBehaviour
{
    [SerializeField] Scrollbar scrolbar;
    [SerializeField] List<float> itemPositions;
    [SerializeField] float speed;
    // Start is called before the first frame update
    void Start()
    {
        for(int i=0; i<Database.Cards.Count; i++)
        {
            // Spreads positions evenly from 0 to (n-1)/n; with 4 cards they are 0, 0.25, 0.5,
            // 0.75. They are appended after any set in the inspector.
            itemPositions.Add(1f / Database.Cards.Count*i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
