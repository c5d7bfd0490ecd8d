using UnityEngine;

/// <summary>
/// The food box; SamuraiSettings sends it "DestroyBox" once the samurai has collected it.
/// </summary>
public class FoodBox : MonoBehaviour
{
    public void DestroyBox()
    {
        Destroy(gameObject);
    }
}
