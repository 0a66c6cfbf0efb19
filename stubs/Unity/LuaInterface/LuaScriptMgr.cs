// Stand-in for uLua's LuaScriptMgr, LuaMethod and LuaField over KeraLua (Lua 5.4): the Lua state,
// class registration for the generated *Wrap.cs bindings, C# objects as userdata handles and
// protected calls into Lua. Own code written from its callers, not from uLua's source.
//
// Errors: every C# function Lua can call runs in Guard, which catches any exception and returns
// an error marker and the message instead; the Lua closure built by the helper chunk around it
// sees the marker and calls error() in Lua. No Lua error ever unwinds through managed frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using LuaInterface;
using KLua = KeraLua.Lua;
using KFn = KeraLua.LuaFunction;
using KType = KeraLua.LuaType;
using KReg = KeraLua.LuaRegistry;
using KStatus = KeraLua.LuaStatus;

public class LuaMethod
{
    public string name;
    public LuaCSFunction func;
    public LuaMethod(string name, LuaCSFunction func) { this.name = name; this.func = func; }
}

public class LuaField
{
    public string name;
    public LuaCSFunction getter;
    public LuaCSFunction setter;
    public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter) { this.name = name; this.getter = getter; this.setter = setter; }
}

public partial class LuaScriptMgr
{
    const string HelperChunk = @"
local ERR, write = ...
local pack, unpack, error, tostring, type, select = table.pack, table.unpack, error, tostring, type, select
local traceback, concat = debug.traceback, table.concat
local H = {}
function H.wrap(cfn)
  return function(...)
    local r = pack(cfn(...))
    if r[1] == ERR then error(r[2], 2) end
    return unpack(r, 1, r.n)
  end
end
function H.traceback(m) return traceback(tostring(m), 2) end
function H.get(t, k) return t[k] end
function H.set(t, k, v) t[k] = v end
function H.getpath(path)
  local v = _G
  for part in path:gmatch('[^%.]+') do
    local tv = type(v)
    if tv ~= 'table' and tv ~= 'userdata' then return nil end
    v = v[part]
  end
  return v
end
local w = H.wrap(write)
print = function(...)
  local parts = {}
  for i = 1, select('#', ...) do parts[i] = tostring((select(i, ...))) end
  w(concat(parts, '\t'))
end
return H
";

    static readonly Dictionary<IntPtr, LuaScriptMgr> states = new Dictionary<IntPtr, LuaScriptMgr>();
    static readonly HashSet<IntPtr> closedStates = new HashSet<IntPtr>();
    static readonly IntPtr ErrMark = new IntPtr(0x7E5);

    internal readonly KLua L;
    internal bool closed;
    public LuaState lua;

    internal int tracebackRef, getRef, setRef, getPathRef;
    int wrapRef, cacheRef, instIndexRef, instNewIndexRef, staticIndexRef, staticNewIndexRef, gcRef, toStringRef;
    readonly List<KFn> keep = new List<KFn>();

    sealed class ClassInfo
    {
        public int id, tableRef, metaRef;
        public Type type, baseType;
        public readonly Dictionary<string, LuaCSFunction> getters = new Dictionary<string, LuaCSFunction>();
        public readonly Dictionary<string, LuaCSFunction> setters = new Dictionary<string, LuaCSFunction>();
        public readonly List<string> metaNames = new List<string>();
        public int inheritedAt = -1;
    }

    readonly List<ClassInfo> classes = new List<ClassInfo>();
    readonly Dictionary<Type, ClassInfo> byType = new Dictionary<Type, ClassInfo>();
    readonly Dictionary<Type, ClassInfo> resolved = new Dictionary<Type, ClassInfo>();
    int version;

    // Objects handed to Lua: handle id -> object, object -> id, and how many live userdata
    // carry each id. A weak-valued registry table maps id -> userdata so one object is one value.
    readonly Dictionary<int, object> objects = new Dictionary<int, object>();
    readonly Dictionary<object, int> ids = new Dictionary<object, int>(new IdentityOrValue());
    readonly Dictionary<int, int> userdataCount = new Dictionary<int, int>();
    int nextId;

    sealed class IdentityOrValue : IEqualityComparer<object>
    {
        public new bool Equals(object a, object b) { return a.GetType().IsValueType ? a.Equals(b) : ReferenceEquals(a, b); }
        public int GetHashCode(object o) { return o.GetType().IsValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o); }
    }

    public LuaScriptMgr()
    {
        L = new KLua(true);
        L.Encoding = Encoding.UTF8;
        states[L.Handle] = this;
        closedStates.Remove(L.Handle);
        lua = new LuaState(this);

        L.NewTable();
        L.NewTable();
        PushStr(L, "v");
        L.SetField(-2, "__mode");
        L.SetMetaTable(-2);
        cacheRef = L.Ref(KReg.Index);

        if (L.LoadBuffer(Encoding.UTF8.GetBytes(HelperChunk), "=LuaScriptMgr") != KStatus.OK)
            throw new InvalidOperationException(ToStr(L, -1));
        L.PushLightUserData(ErrMark);
        L.PushCFunction(Guard(Write));
        if (L.PCall(2, 1, 0) != KStatus.OK) throw new InvalidOperationException(ToStr(L, -1));
        wrapRef = HelperRef("wrap");
        tracebackRef = HelperRef("traceback");
        getRef = HelperRef("get");
        setRef = HelperRef("set");
        getPathRef = HelperRef("getpath");
        L.Pop(1);

        instIndexRef = FunctionRef(InstanceIndex);
        instNewIndexRef = FunctionRef(InstanceNewIndex);
        staticIndexRef = FunctionRef(StaticIndex);
        staticNewIndexRef = FunctionRef(StaticNewIndex);
        gcRef = FunctionRef(Collect);
        toStringRef = FunctionRef(ObjectToString);
    }

    int HelperRef(string name)
    {
        L.GetField(-1, name);
        return L.Ref(KReg.Index);
    }

    /// <summary>Registers the project's bindings: the global static LuaBinder.Bind(IntPtr) of
    /// whichever loaded assembly has it.</summary>
    public void Start()
    {
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type binder = asm.GetType("LuaBinder", false);
            MethodInfo bind = binder == null ? null
                : binder.GetMethod("Bind", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(IntPtr) }, null);
            if (bind == null) continue;
            ((Action<IntPtr>)Delegate.CreateDelegate(typeof(Action<IntPtr>), bind))(L.Handle);
            return;
        }
        UnityEngine.Debug.LogWarning("LuaScriptMgr: no LuaBinder.Bind(IntPtr) found; no C# classes are registered in Lua");
    }

    /// <summary>Closes the Lua state. LuaTable/LuaFunction values still held give null after.</summary>
    public void Destroy()
    {
        if (closed) return;
        IntPtr handle = L.Handle;
        L.Close();
        closed = true;
        states.Remove(handle);
        closedStates.Add(handle);
        objects.Clear();
        ids.Clear();
        userdataCount.Clear();
        keep.Clear();
    }

    /// <summary>Runs a chunk of Lua source in protected mode; gives its results, or null when it
    /// failed to compile or raised an error (reported as a LuaException line).</summary>
    public object[] DoString(string chunk)
    {
        if (closed) { Report("the Lua state is closed"); return null; }
        int top = L.GetTop();
        L.RawGetInteger(KReg.Index, tracebackRef);
        if (L.LoadBuffer(Encoding.UTF8.GetBytes(chunk), chunk) != KStatus.OK)
        {
            Report(ToStr(L, -1));
            L.SetTop(top);
            return null;
        }
        return Finish(L.PCall(0, -1, top + 1), top);
    }

    internal object[] PCall(LuaFunction f, object[] args)
    {
        if (!f.Alive) { Report("call of a released LuaFunction or a closed Lua state"); return null; }
        int top = L.GetTop();
        L.CheckStack((args == null ? 0 : args.Length) + 3);
        L.RawGetInteger(KReg.Index, tracebackRef);
        f.PushSelf(L);
        int n = 0;
        if (args != null) foreach (object a in args) { PushVar(L, a); n++; }
        return Finish(L.PCall(n, -1, top + 1), top);
    }

    /// <summary>Calls one of the helper-chunk functions (table and path access) protected;
    /// gives its first result.</summary>
    internal object CallHelper(int fnRef, params object[] args)
    {
        if (closed) { Report("the Lua state is closed"); return null; }
        int top = L.GetTop();
        L.CheckStack(args.Length + 3);
        L.RawGetInteger(KReg.Index, tracebackRef);
        L.RawGetInteger(KReg.Index, fnRef);
        foreach (object a in args) PushVar(L, a);
        object[] r = Finish(L.PCall(args.Length, 1, top + 1), top);
        return r == null ? null : r[0];
    }

    object[] Finish(KStatus status, int top)
    {
        object[] result = null;
        if (status != KStatus.OK) Report(ToStr(L, -1));
        else
        {
            result = new object[L.GetTop() - top - 1];
            for (int i = 0; i < result.Length; i++) result[i] = GetVar(L, top + 2 + i);
        }
        L.SetTop(top);
        return result;
    }

    internal static void Report(string message) { UnityEngine.Debug.LogError("LuaException: " + message); }

    // ---- C# functions seen from Lua ----

    /// <summary>Wraps a C# function so that no exception leaves it: an exception becomes the
    /// error marker plus its message, which the Lua-side wrapper raises with error().</summary>
    KFn Guard(LuaCSFunction f)
    {
        KFn g = p =>
        {
            try { return f(p); }
            catch (Exception e)
            {
                KLua l = State(p);
                l.CheckStack(2);
                l.PushLightUserData(ErrMark);
                PushStr(l, e is LuaErrorException ? e.Message : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return 2;
            }
        };
        keep.Add(g);
        return g;
    }

    /// <summary>Pushes the Lua closure that calls f through Guard.</summary>
    void PushFunction(LuaCSFunction f)
    {
        L.RawGetInteger(KReg.Index, wrapRef);
        L.PushCFunction(Guard(f));
        if (L.PCall(1, 1, 0) != KStatus.OK) throw new InvalidOperationException(ToStr(L, -1));
    }

    int FunctionRef(LuaCSFunction f)
    {
        PushFunction(f);
        return L.Ref(KReg.Index);
    }

    int Write(IntPtr p)
    {
        UnityEngine.Debug.Log(ToStr(State(p), 1));
        return 0;
    }

    // ---- registration ----

    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
    {
        Of(L).Register(libName, t, regs, fields, baseType);
    }

    /// <summary>A library without fields. For an enum type every entry named like one of its
    /// values is that value's getter (Trigger.OnClick); the others (IntToEnum) are functions.</summary>
    public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs)
    {
        var methods = new List<LuaMethod>();
        var fields = new List<LuaField>();
        foreach (LuaMethod m in regs)
        {
            if (t.IsEnum && Enum.IsDefined(t, m.name)) fields.Add(new LuaField(m.name, m.func, null));
            else methods.Add(m);
        }
        Of(L).Register(libName, t, methods.ToArray(), fields.ToArray(), t.IsEnum ? null : t.BaseType);
    }

    void Register(string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
    {
        ClassInfo ci = ClassOf(t);
        ci.baseType = baseType == t ? null : baseType;
        PushTablePath(libName);
        int table = L.GetTop();
        if (ci.tableRef == 0)
        {
            L.NewTable();
            SetRaw(-1, "__typeid", ci.id);
            L.RawGetInteger(KReg.Index, staticIndexRef);
            SetRawTop(-2, "__index");
            L.RawGetInteger(KReg.Index, staticNewIndexRef);
            SetRawTop(-2, "__newindex");
            L.SetMetaTable(table);
            L.PushCopy(table);
            ci.tableRef = L.Ref(KReg.Index);
        }
        L.RawGetInteger(KReg.Index, ci.metaRef);
        int meta = L.GetTop();
        foreach (LuaMethod m in regs ?? new LuaMethod[0])
        {
            PushFunction(m.func);
            if (m.name.StartsWith("__"))
            {
                L.PushCopy(-1);
                SetRawTop(meta, m.name);
                if (!ci.metaNames.Contains(m.name)) ci.metaNames.Add(m.name);
            }
            SetRawTop(table, m.name);
        }
        foreach (LuaField f in fields ?? new LuaField[0])
        {
            if (f.getter != null) ci.getters[f.name] = f.getter;
            if (f.setter != null) ci.setters[f.name] = f.setter;
        }
        L.SetTop(table - 1);
        resolved.Clear();
        version++;
    }

    ClassInfo ClassOf(Type t)
    {
        ClassInfo ci;
        if (byType.TryGetValue(t, out ci)) return ci;
        ci = new ClassInfo { id = classes.Count, type = t, baseType = t == typeof(object) ? null : t.BaseType };
        classes.Add(ci);
        byType[t] = ci;
        L.NewTable();
        SetRaw(-1, "__typeid", ci.id);
        PushStr(L, t.FullName);
        SetRawTop(-2, "__name");
        foreach (var mm in new[] { ("__index", instIndexRef), ("__newindex", instNewIndexRef), ("__gc", gcRef), ("__tostring", toStringRef) })
        {
            L.RawGetInteger(KReg.Index, mm.Item2);
            SetRawTop(-2, mm.Item1);
        }
        ci.metaRef = L.Ref(KReg.Index);
        return ci;
    }

    /// <summary>Leaves on the stack the table at a dotted global path, creating missing tables
    /// (raw access only: nothing here can raise a Lua error).</summary>
    void PushTablePath(string path)
    {
        L.PushGlobalTable();
        foreach (string part in path.Split('.'))
        {
            PushStr(L, part);
            if (L.RawGet(-2) != KType.Table)
            {
                L.Pop(1);
                L.NewTable();
                PushStr(L, part);
                L.PushCopy(-2);
                L.RawSet(-4);
            }
            L.Remove(-2);
        }
    }

    void SetRaw(int table, string key, long value)
    {
        int t = L.AbsIndex(table);
        L.PushInteger(value);
        SetRawTop(t, key);
    }

    /// <summary>table[key] = value on top of the stack (popped), raw.</summary>
    void SetRawTop(int table, string key)
    {
        int t = L.AbsIndex(table);
        PushStr(L, key);
        L.Insert(-2);
        L.RawSet(t);
    }

    /// <summary>The registered class for a runtime type: itself or its nearest registered base
    /// (System.Object's own entry when none is). Metamethods (__eq...) of the bases are copied in.</summary>
    ClassInfo Resolve(Type t)
    {
        ClassInfo ci;
        if (!resolved.TryGetValue(t, out ci))
        {
            for (Type b = t; b != null && ci == null; b = b.BaseType) byType.TryGetValue(b, out ci);
            if (ci == null) ci = ClassOf(typeof(object));
            resolved[t] = ci;
        }
        if (ci.inheritedAt != version)
        {
            ci.inheritedAt = version;
            L.RawGetInteger(KReg.Index, ci.metaRef);
            for (ClassInfo b = BaseOf(ci); b != null; b = BaseOf(b))
                foreach (string name in b.metaNames)
                {
                    PushStr(L, name);
                    if (L.RawGet(-2) == KType.Nil)
                    {
                        L.Pop(1);
                        L.RawGetInteger(KReg.Index, b.metaRef);
                        PushStr(L, name);
                        L.RawGet(-2);
                        L.Remove(-2);
                        SetRawTop(-2, name);
                    }
                    else L.Pop(1);
                }
            L.Pop(1);
        }
        return ci;
    }

    ClassInfo BaseOf(ClassInfo ci)
    {
        for (Type b = ci.baseType; b != null; b = b.BaseType)
        {
            ClassInfo found;
            if (byType.TryGetValue(b, out found) && found != ci) return found;
        }
        return null;
    }

    static int TypeId(KLua l, int index)
    {
        if (!l.GetMetaTable(index)) return -1;
        PushStr(l, "__typeid");
        int id = l.RawGet(-2) == KType.Number ? (int)l.ToInteger(-1) : -1;
        l.Pop(2);
        return id;
    }

    // ---- metamethods of class tables and object userdata ----

    int InstanceIndex(IntPtr p) { return Index(p, false); }

    /// <summary>A getter of the class or its bases, else a member of their method tables (for a
    /// class table itself, only its bases': its own table is the one being indexed).</summary>
    int Index(IntPtr p, bool isStatic)
    {
        KLua l = State(p);
        int id = TypeId(l, 1);
        if (id < 0 || l.Type(2) != KType.String) { l.PushNil(); return 1; }
        string key = ToStr(l, 2);
        for (ClassInfo c = classes[id]; c != null; c = BaseOf(c))
        {
            LuaCSFunction g;
            if (c.getters.TryGetValue(key, out g)) return g(p);
            if (c.tableRef != 0 && !(isStatic && c.id == id))
            {
                l.RawGetInteger(KReg.Index, c.tableRef);
                l.PushCopy(2);
                if (l.RawGet(-2) != KType.Nil) return 1;
                l.Pop(2);
            }
        }
        l.PushNil();
        return 1;
    }

    int InstanceNewIndex(IntPtr p)
    {
        KLua l = State(p);
        int id = TypeId(l, 1);
        string key = ToStr(l, 2);
        for (ClassInfo c = id < 0 ? null : classes[id]; c != null; c = BaseOf(c))
        {
            LuaCSFunction s;
            if (c.setters.TryGetValue(key, out s)) return s(p);
            if (c.getters.ContainsKey(key)) throw new LuaErrorException("field " + key + " of " + c.type.FullName + " is read-only");
        }
        throw new LuaErrorException("no field or property " + key + " in " + (id < 0 ? "object" : classes[id].type.FullName));
    }

    int StaticIndex(IntPtr p) { return Index(p, true); }

    int StaticNewIndex(IntPtr p)
    {
        KLua l = State(p);
        int id = TypeId(l, 1);
        string key = l.Type(2) == KType.String ? ToStr(l, 2) : null;
        for (ClassInfo c = id < 0 || key == null ? null : classes[id]; c != null; c = BaseOf(c))
        {
            LuaCSFunction s;
            if (c.setters.TryGetValue(key, out s)) return s(p);
            if (c.getters.ContainsKey(key)) throw new LuaErrorException("field " + key + " of " + c.type.FullName + " is read-only");
        }
        l.SetTop(3);
        l.RawSet(1);
        return 0;
    }

    int Collect(IntPtr p)
    {
        KLua l = State(p);
        int id = Marshal.ReadInt32(l.ToUserData(1));
        int n;
        if (userdataCount.TryGetValue(id, out n) && --n > 0) userdataCount[id] = n;
        else
        {
            object o;
            if (objects.TryGetValue(id, out o)) ids.Remove(o);
            objects.Remove(id);
            userdataCount.Remove(id);
        }
        return 0;
    }

    int ObjectToString(IntPtr p)
    {
        object o = GetLuaObject(p, 1);
        PushStr(State(p), o == null ? "null" : o.ToString());
        return 1;
    }
}
