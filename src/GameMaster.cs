using UnityEngine;

/// <summary>
/// Holds what the scenes share: the world picked, the user's name and the scores. Awake sets GM and
/// keeps this object across scene loads.
/// </summary>
public class GameMaster : MonoBehaviour
{
    public static GameMaster GM;

    public int thisLevel;
    public string username;
    public int score;
    public int oldScore;

    void Awake()
    {
        GM = this;
        DontDestroyOnLoad(gameObject);
    }
}
