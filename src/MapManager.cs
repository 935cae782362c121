/*
 * Receives Unity's 2D trigger-exit callback, but its empty body does nothing.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

public class MapManager : MonoBehaviour
{
	void OnTriggerExit2D(Collider2D col)
	{
	}
}
