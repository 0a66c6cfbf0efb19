/*
 * Lazily creates one SDKManager on its own GameObject that survives scene loads; Init makes sure
 * that object carries a LoginManager.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// SDK管理
/// </summary>
public class SDKManager : MonoBehaviour
{
    static GameObject go;
    private static SDKManager instance = null;
    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                go = new GameObject("SDKManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SDKManager>();
            }
            return instance;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        // The first Init adds the component; later calls reuse LoginManager.Instance and run its
        // Init.
        if (gameObject.GetComponent<LoginManager>() == null)
        {
            gameObject.AddComponent<LoginManager>();
        }
        else {
            LoginManager.Instance.Init();
        }
    }

}
