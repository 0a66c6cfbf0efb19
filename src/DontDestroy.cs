using UnityEngine;

/// <summary>
/// Marks the object the game keeps across scenes (ScenePrefabs/DontDestroy): the loader, the
/// network, the tick and, from S3 on, the Lua runtime live on it.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    public static GameObject Instance;

    void Awake()
    {
        Instance = gameObject;
        DontDestroyOnLoad(gameObject);
    }
}
