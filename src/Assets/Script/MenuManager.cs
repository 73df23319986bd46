using UnityEngine;

public class MenuManager : MonoBehaviour
{
    // The level (1-10) the gameplay scene plays: the menu sets it, GameManager reads it and Next() moves it on.
    public static int LevelNo = 1;
}
