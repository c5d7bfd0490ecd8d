/// <summary>
/// One named value of the samurai that the game shows and changes, such as "Health" or "Damage".
/// </summary>
[System.Serializable]
public class Modifiers
{
    public string Modifiername;
    public float Value;
}
