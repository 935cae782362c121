/*
 * Serializable stats for one card, built from a catalog item's custom data by
 * GameFunctions.CreateCard; each property reads and writes a private field marked for Unity
 * serialization.
 */
using System;
using UnityEngine;

[Serializable]
public class CardStats
{
    [SerializeField]
    int index;

    [SerializeField]
    string name;

    [SerializeField]
    int price;

    [SerializeField]
    int speed;

    [SerializeField]
    int cooler;

    [SerializeField]
    int overClock;

    [SerializeField]
    int coinCount;

    /// <summary>
    /// ScoreCount is the only fractional stat and is read with float.Parse, so custom data such as
    /// "1.5" is accepted here, while every other numeric field needs a whole number.
    /// </summary>
    [SerializeField]
    float scoreCount;

    [SerializeField]
    int heatSpeed;

    /// <summary>
    /// Not filled by GameFunctions.CreateCard; it must be set elsewhere.
    /// </summary>
    [SerializeField]
    GameObject prefab;

	public int Index { get => index; set => index = value; }
	public string Name { get => name; set => name = value; }
	public int Price { get => price; set => price = value; }
	public int Speed { get => speed; set => speed = value; }
	public int Cooler { get => cooler; set => cooler = value; }
	public int OverClock { get => overClock; set => overClock = value; }
	public int CoinCount { get => coinCount; set => coinCount = value; }
	public float ScoreCount { get => scoreCount; set => scoreCount = value; }
	public int HeatSpeed { get => heatSpeed; set => heatSpeed = value; }
	public GameObject Prefab { get => prefab; set => prefab = value; }
}
