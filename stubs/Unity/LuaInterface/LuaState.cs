// Stand-in for uLua's LuaInterface.LuaState, LuaTable and LuaFunction over KeraLua (Lua 5.4).
// Own code written from its callers (LuaController, LuaBehaviour, the scene runners, the
// *Wrap.cs bindings), not from uLua's source. Every access that may run Lua code (metamethods,
// functions) is a protected call; a Lua error is reported and gives null.
using System;
using KReg = KeraLua.LuaRegistry;

namespace LuaInterface
{
    /// <summary>The globals of one Lua state; a name may be a dotted path ("a.b.c").</summary>
    public class LuaState
    {
        readonly LuaScriptMgr mgr;
        internal LuaState(LuaScriptMgr mgr) { this.mgr = mgr; }

        public object this[string path]
        {
            get { return mgr.CallHelper(mgr.getPathRef, path); }
        }
    }

    /// <summary>A Lua value held from C# by a registry reference.</summary>
    public abstract class LuaBase : IDisposable
    {
        internal readonly LuaScriptMgr mgr;
        internal int reference;

        internal LuaBase(LuaScriptMgr mgr, int reference) { this.mgr = mgr; this.reference = reference; }

        internal bool Alive { get { return reference != 0 && !mgr.closed; } }

        internal void PushSelf(KeraLua.Lua l)
        {
            if (Alive) l.RawGetInteger(KReg.Index, reference);
            else l.PushNil();
        }

        /// <summary>Drops the reference; the value may then be collected by Lua.</summary>
        public void Dispose()
        {
            if (Alive) mgr.L.Unref(KReg.Index, reference);
            reference = 0;
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(LuaScriptMgr mgr, int reference) : base(mgr, reference) { }

        public object this[string key]
        {
            get { return mgr.CallHelper(mgr.getRef, this, key); }
            set { mgr.CallHelper(mgr.setRef, this, key, value); }
        }

        public object this[int key]
        {
            get { return mgr.CallHelper(mgr.getRef, this, key); }
        }

        /// <summary>The length of the table's sequence part (raw #t).</summary>
        public int Count
        {
            get
            {
                if (!Alive) return 0;
                PushSelf(mgr.L);
                int n = (int)mgr.L.RawLen(-1);
                mgr.L.Pop(1);
                return n;
            }
        }
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(LuaScriptMgr mgr, int reference) : base(mgr, reference) { }

        /// <summary>Calls the function in protected mode with these arguments; gives its results,
        /// or null when it raised an error (the error is reported).</summary>
        public object[] Call(params object[] args) { return mgr.PCall(this, args); }

        /// <summary>Starts a call by hand: pushes the error handler and the function and gives
        /// the stack top to pass to PCall and EndPCall. Arguments are pushed next.</summary>
        public int BeginPCall()
        {
            if (!Alive) return -1;
            var l = mgr.L;
            int top = l.GetTop();
            l.RawGetInteger(KReg.Index, mgr.tracebackRef);
            PushSelf(l);
            return top;
        }

        /// <summary>Runs the call begun by BeginPCall with the nArgs values pushed since;
        /// a Lua error is reported.</summary>
        public void PCall(int oldTop, int nArgs)
        {
            if (oldTop < 0 || !Alive) return;
            var l = mgr.L;
            if (l.PCall(nArgs, -1, oldTop + 1) != KeraLua.LuaStatus.OK)
                LuaScriptMgr.Report(LuaScriptMgr.ToStr(l, -1));
        }

        /// <summary>Restores the stack as it was before BeginPCall.</summary>
        public void EndPCall(int oldTop)
        {
            if (oldTop >= 0 && Alive) mgr.L.SetTop(oldTop);
        }
    }
}
