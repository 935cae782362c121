/*
 * Holds one leaderboard row (id, score and position) as strings; [System.Serializable] and the
 * serialized private fields let Unity show and store it inside other objects.
 */
using UnityEngine;

[System.Serializable]
public class LeaderBoardStats
{
    [SerializeField] private string id;
    [SerializeField] private string score;
    [SerializeField] private string position;

    public string ID
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public string Score
    {
        get
        {
            return score;
        }

        set
        {
            score = value;
        }
    }

    public string Position
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }
}
