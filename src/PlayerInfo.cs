using UnityEngine;

/// <summary>
/// Per-level references other scripts find through the "LevelInfo" tag.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    [Header("Player and Health Holder for game levels")]
    public GameObject playerHealthHolder;
    public GameObject player;

    [Header("Game Over Conditions")]
    public bool gameOver;
    public bool levelComplete;

    public WayPointSet[] wayPointSets;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
