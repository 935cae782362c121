/*
 * Only holds a CardStats reference assigned in the Inspector, with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardManager : MonoBehaviour
{
    [SerializeField]
    private CardStats card;
}
