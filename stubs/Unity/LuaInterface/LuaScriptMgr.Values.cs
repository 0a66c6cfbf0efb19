// Stand-in for uLua's LuaScriptMgr value helpers (Push/Get/Check) over KeraLua (Lua 5.4). Own
// code written from what the generated *Wrap.cs bindings call, not from uLua's source.
// A C# object goes to Lua as a full userdata holding a handle id, with the metatable of its
// class (or nearest registered base). A bad argument throws LuaErrorException, which the
// trampoline turns into a Lua error.
using System;
using System.Text;
using System.Runtime.InteropServices;
using LuaInterface;
using KLua = KeraLua.Lua;
using KType = KeraLua.LuaType;
using KReg = KeraLua.LuaRegistry;

public partial class LuaScriptMgr
{
    internal static KLua State(IntPtr L)
    {
        LuaScriptMgr m;
        if (states.TryGetValue(L, out m)) return m.L;
        if (closedStates.Contains(L)) throw new LuaErrorException("the Lua state is closed");
        return KLua.FromIntPtr(L);
    }

    static LuaScriptMgr Of(IntPtr L)
    {
        LuaScriptMgr m;
        if (states.TryGetValue(L, out m)) return m;
        if (!closedStates.Contains(L) && states.TryGetValue(KLua.FromIntPtr(L).MainThread.Handle, out m)) return m;
        throw new LuaErrorException("the Lua state is closed");
    }

    internal static void PushStr(KLua l, string s)
    {
        if (s == null) l.PushNil();
        else l.PushBuffer(Encoding.UTF8.GetBytes(s));
    }

    /// <summary>The string (or number as text) at index; null for other values.</summary>
    internal static string ToStr(KLua l, int index)
    {
        KType t = l.Type(index);
        if (t != KType.String && t != KType.Number) return null;
        l.PushCopy(index);
        byte[] b = l.ToBuffer(-1, false);
        l.Pop(1);
        return Encoding.UTF8.GetString(b);
    }

    static string Describe(KLua l, int index)
    {
        object o = l.Type(index) == KType.UserData ? Of(l.Handle).GetObject(l, index) : null;
        return o != null ? o.GetType().FullName : l.TypeName(l.Type(index));
    }

    static LuaErrorException BadArg(KLua l, int index, string expected)
    {
        return new LuaErrorException("bad argument #" + index + " (" + expected + " expected, got " + Describe(l, index) + ")");
    }

    internal void PushVar(KLua l, object o)
    {
        if (o == null) { l.PushNil(); return; }
        switch (o)
        {
            case string s: PushStr(l, s); return;
            case bool b: l.PushBoolean(b); return;
            case LuaBase r: r.PushSelf(l); return;
            case double d: l.PushNumber(d); return;
            case float f: l.PushNumber(f); return;
            case decimal m: l.PushNumber((double)m); return;
            case int or long or short or sbyte or byte or ushort or uint: l.PushInteger(Convert.ToInt64(o)); return;
            case ulong u: l.PushNumber(u); return;
            case Array a: PushArray(l, a); return;
            case UnityEngine.Object u when !u: l.PushNil(); return;
        }
        PushNetObject(l, o);
    }

    void PushArray(KLua l, Array a)
    {
        l.CreateTable(a.Length, 0);
        for (int i = 0; i < a.Length; i++)
        {
            PushVar(l, a.GetValue(i));
            l.RawSetInteger(-2, i + 1);
        }
    }

    void PushNetObject(KLua l, object o)
    {
        int id;
        if (!ids.TryGetValue(o, out id))
        {
            id = ++nextId;
            ids[o] = id;
            objects[id] = o;
        }
        l.CheckStack(4);
        l.RawGetInteger(KReg.Index, cacheRef);
        if (l.RawGetInteger(-1, id) == KType.UserData) { l.Remove(-2); return; }
        l.Pop(1);
        Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
        l.RawGetInteger(KReg.Index, Resolve(o.GetType()).metaRef);
        l.SetMetaTable(-2);
        int n;
        userdataCount.TryGetValue(id, out n);
        userdataCount[id] = n + 1;
        l.PushCopy(-1);
        l.RawSetInteger(-3, id);
        l.Remove(-2);
    }

    /// <summary>The C# object behind the userdata at index, or null.</summary>
    object GetObject(KLua l, int index)
    {
        if (l.Type(index) != KType.UserData || TypeId(l, index) < 0) return null;
        object o;
        objects.TryGetValue(Marshal.ReadInt32(l.ToUserData(index)), out o);
        return o;
    }

    /// <summary>Any Lua value as C#: null, bool, double, string, LuaTable, LuaFunction or the object.</summary>
    internal object GetVar(KLua l, int index)
    {
        switch (l.Type(index))
        {
            case KType.Boolean: return l.ToBoolean(index);
            case KType.Number: return l.ToNumber(index);
            case KType.String: return ToStr(l, index);
            case KType.Table: l.PushCopy(index); return new LuaTable(this, l.Ref(KReg.Index));
            case KType.Function: l.PushCopy(index); return new LuaFunction(this, l.Ref(KReg.Index));
            case KType.UserData: return GetObject(l, index);
            default: return null;
        }
    }

    // ---- pushing ----

    public static void Push(IntPtr L, string s) { PushStr(State(L), s); }
    public static void Push(IntPtr L, bool b) { State(L).PushBoolean(b); }
    public static void Push(IntPtr L, int n) { State(L).PushInteger(n); }
    public static void Push(IntPtr L, long n) { State(L).PushInteger(n); }
    public static void Push(IntPtr L, float n) { State(L).PushNumber(n); }
    public static void Push(IntPtr L, double n) { State(L).PushNumber(n); }
    public static void Push(IntPtr L, Type t) { PushObject(L, t); }
    public static void Push(IntPtr L, Enum e) { PushObject(L, e); }
    public static void Push(IntPtr L, LuaTable t) { PushObject(L, t); }
    public static void Push(IntPtr L, UnityEngine.Object o) { PushObject(L, o); }
    public static void Push(IntPtr L, object o) { PushObject(L, o); }

    /// <summary>Any value: primitives as Lua values, arrays as sequence tables, a destroyed
    /// Unity object as nil, other objects as userdata handles.</summary>
    public static void PushObject(IntPtr L, object o) { Of(L).PushVar(State(L), o); }

    public static void PushArray(IntPtr L, Array a) { PushObject(L, a); }

    // ---- reading arguments ----

    public static void CheckArgsCount(IntPtr L, int count)
    {
        int n = State(L).GetTop();
        if (n != count) throw new LuaErrorException("wrong number of arguments: " + count + " expected, got " + n);
    }

    /// <summary>Whether the values from index begin on match these C# types (for overloads).</summary>
    public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
    {
        KLua l = State(L);
        for (int i = 0; i < types.Length; i++)
        {
            int index = begin + i;
            Type t = types[i];
            KType k = l.Type(index);
            bool ok;
            if (t == typeof(string)) ok = k == KType.String || k == KType.Nil;
            else if (t == typeof(bool)) ok = k == KType.Boolean;
            else if (t.IsPrimitive) ok = k == KType.Number;
            else if (t == typeof(LuaTable)) ok = k == KType.Table || k == KType.Nil;
            else if (t == typeof(LuaFunction)) ok = k == KType.Function || k == KType.Nil;
            else if (k == KType.Nil) ok = !t.IsValueType;
            else if (t.IsEnum && k == KType.Number) ok = true;
            else ok = t.IsInstanceOfType(Of(L).GetObject(l, index));
            if (!ok) return false;
        }
        return true;
    }

    public static string GetLuaString(IntPtr L, int index)
    {
        KLua l = State(L);
        KType k = l.Type(index);
        if (k == KType.Nil || k == KType.None) return null;
        if (k == KType.String || k == KType.Number) return ToStr(l, index);
        throw BadArg(l, index, "string");
    }

    /// <summary>Like GetLuaString, and a C# object gives its ToString().</summary>
    public static string GetString(IntPtr L, int index)
    {
        KLua l = State(L);
        if (l.Type(index) == KType.UserData)
        {
            object o = Of(L).GetObject(l, index);
            if (o != null) return o.ToString();
        }
        return GetLuaString(L, index);
    }

    public static double GetNumber(IntPtr L, int index)
    {
        KLua l = State(L);
        if (!l.IsNumber(index)) throw BadArg(l, index, "number");
        return l.ToNumber(index);
    }

    public static bool GetBoolean(IntPtr L, int index)
    {
        KLua l = State(L);
        KType k = l.Type(index);
        if (k == KType.Boolean) return l.ToBoolean(index);
        if (k == KType.Nil || k == KType.None) return false;
        throw BadArg(l, index, "boolean");
    }

    /// <summary>The C# object behind the userdata at index, or null for any other value.</summary>
    public static object GetLuaObject(IntPtr L, int index) { return Of(L).GetObject(State(L), index); }

    /// <summary>Any Lua value as a C# value (see GetVar).</summary>
    public static object GetVarObject(IntPtr L, int index) { return Of(L).GetVar(State(L), index); }

    public static LuaTable GetLuaTable(IntPtr L, int index)
    {
        KLua l = State(L);
        KType k = l.Type(index);
        if (k == KType.Nil || k == KType.None) return null;
        if (k != KType.Table) throw BadArg(l, index, "table");
        return (LuaTable)Of(L).GetVar(l, index);
    }

    public static LuaFunction GetLuaFunction(IntPtr L, int index)
    {
        KLua l = State(L);
        KType k = l.Type(index);
        if (k == KType.Nil || k == KType.None) return null;
        if (k != KType.Function) throw BadArg(l, index, "function");
        return (LuaFunction)Of(L).GetVar(l, index);
    }

    /// <summary>The value at index as an instance of type t (numbers convert to enums and
    /// numeric types); nil gives null; anything else is a bad argument.</summary>
    public static object GetNetObject(IntPtr L, int index, Type t)
    {
        KLua l = State(L);
        KType k = l.Type(index);
        if (k == KType.Nil || k == KType.None) return null;
        if (k == KType.Number && t.IsEnum) return Enum.ToObject(t, (long)l.ToNumber(index));
        if (k == KType.Number && t.IsPrimitive && t != typeof(bool)) return Convert.ChangeType(l.ToNumber(index), t);
        object o = Of(L).GetVar(l, index);
        if (t.IsInstanceOfType(o)) return o;
        if (o is LuaBase r) r.Dispose();
        throw BadArg(l, index, t.FullName);
    }

    public static UnityEngine.Object GetUnityObject(IntPtr L, int index, Type t)
    {
        return (UnityEngine.Object)GetNetObject(L, index, t);
    }

    /// <summary>The object a method is called on (self); nil, a destroyed Unity object or a
    /// call with '.' instead of ':' is an error.</summary>
    public static object GetUnityObjectSelf(IntPtr L, int index, string typeName)
    {
        object o = GetLuaObject(L, index);
        if (o == null || (o is UnityEngine.Object u && !u))
            throw new LuaErrorException("method of " + typeName + " called on a nil or destroyed object (call it with ':')");
        return o;
    }

    /// <summary>A System.Type pushed by Push(L, Type), or a type name.</summary>
    public static Type GetTypeObject(IntPtr L, int index)
    {
        KLua l = State(L);
        if (l.Type(index) == KType.String)
        {
            string name = ToStr(l, index);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name, false);
                if (t != null) return t;
            }
            throw new LuaErrorException("no type named " + name);
        }
        Type found = GetLuaObject(L, index) as Type;
        if (found == null) throw BadArg(l, index, "System.Type");
        return found;
    }
}
