/*
 * MonoBehaviour holding an Inspector-assignable 2D collider reference named coinSeparator.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour
{
	[SerializeField]
    public Collider2D coinSeparator;

	private void OnTriggerStay2D (Collider2D col)
	{
        
	}
}
