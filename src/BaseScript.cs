/*
 * Scales a 2D trigger by the cooler upgrade and, when the player enters while coin collection is
 * on, plays a coin sound and a two-second "boom" animation.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class BaseScript : MonoBehaviour
{
    [SerializeField]
    private AudioSource audGetCoin;
    [SerializeField]
    private AudioSource audEnemyHit;

    Animator anim;

    void Start () {
        // Each cooler level adds 25% to the size: CoolerSize 2 gives 1.5 times the authored scale.
        transform.localScale = transform.localScale * (1 + Database.CoolerSize * 0.25f);
        anim = GetComponent<Animator>();
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        if (col.CompareTag("Player") && Database.GetCoinStatus)
        {
            audGetCoin.Play();
            anim.SetBool("boom", true);
            StartCoroutine(SetAnimBack());
        }
    }
    IEnumerator SetAnimBack()
    {
        yield return new WaitForSeconds(2);
        anim.SetBool("boom", false);
    }

}
