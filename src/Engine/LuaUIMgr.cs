using UnityEngine;
using LuaInterface;
namespace Engine
{
    /// <summary>
    /// A plain class rather than a component, so Unity never calls these Start and Update methods.
    /// </summary>
    public class LuaUIMgr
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
}
