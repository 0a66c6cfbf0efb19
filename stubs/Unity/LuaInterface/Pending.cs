// Stand-in for uLua (not shipped): the callback marker the generated wraps put on each function.
namespace LuaInterface
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : System.Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type type) { }
    }
}
