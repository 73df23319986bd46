using UnityEngine;

/// <summary>
/// Empty behaviour, separate from GameManager.GamePlay, which is a panel object.
/// </summary>
public class GamePlay : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
