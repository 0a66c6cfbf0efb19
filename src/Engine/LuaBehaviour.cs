/*
 * Binds a GameObject to a global Lua table so that the table's Awake, Start, Update, FixedUpdate,
 * LateUpdate, Tick and OnDestroy functions run from the matching Unity callbacks. SetLuaObject
 * finds the table and caches the functions whose bits are set in the event mask. It then stores
 * gameObject and scriptComponent in the table and fires the Lua Awake. Each Unity callback calls
 * its cached function through LuaController.Instance, passing the table as the only argument, and
 * OnDestroy releases every handle.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;
namespace Engine
{
    public class LuaBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Each value is a single bit, so an event mask is a bitwise OR of them; for example, Awake
        /// plus Update is 1 | 4 = 5.
        /// </summary>
        public enum EventType
        {
            ET_Awake = 1 << 0,
            ET_Start = 1 << 1,
            ET_Update = 1 << 2,
            ET_FixedUpdate = 1 << 3,
            ET_LateUpdate = 1 << 4,
            ET_OnDestroy = 1 << 5,
            ET_Tick = 1 << 6,
        };
        private LuaTable luaObject;
        public Dictionary<EventType, LuaFunction> luaFuncs = new Dictionary<EventType, LuaFunction>();
        /// <summary>
        /// Bit mask of EventType values chosen by the caller; getLuaFunc caches only the events
        /// whose bit is set here.
        /// </summary>
        private int eventModel;
        public string ComponentName;
        /// <summary>
        /// componnentName must name a global Lua table, since SetLuaObject indexes it and writes
        /// fields into it.
        /// </summary>
        public static LuaBehaviour Add(GameObject o, int eventModel, string componnentName)
        {
            LuaBehaviour lb = o.AddComponent<LuaBehaviour>();
            lb.SetLuaObject(eventModel, componnentName);
            return lb;
        }
        /// <summary>
        /// Flips bit k of the mask: with eventModel 5 and k 2 the Update bit is cleared, giving 1,
        /// and a second call sets it again, giving 5.
        /// </summary>
        public static int getEventModel(int eventModel, int k)
        {
            return eventModel ^ (1 << k);
        }
        private string ET2Name(EventType et)
        {
            switch (et)
            {
                case EventType.ET_Awake:
                    return "Awake";
                case EventType.ET_Start:
                    return "Start";
                case EventType.ET_Update:
                    return "Update";
                case EventType.ET_FixedUpdate:
                    return "FixedUpdate";
                case EventType.ET_LateUpdate:
                    return "LateUpdate";
                case EventType.ET_OnDestroy:
                    return "OnDestroy";
                case EventType.ET_Tick:
                    return "Tick";
                default:
                    return string.Empty;
            }
        }
        private void CallLuaEvent(string name)
        {
            if (luaObject == null || string.IsNullOrEmpty(name)) return;
            if (name == ET2Name(EventType.ET_Update))
                return;
            LuaFunction func = luaObject[name] as LuaFunction;
            if (func != null)
            {
                LuaController.Instance.callFunction(func, this.luaObject);
            }
        }
        void Awake()
        {
        }
        /// <summary>
        /// Counts FixedUpdate steps between Tick events and is reset to zero each time Tick fires.
        /// </summary>
        private int tickCount = 0;
        /// <summary>
        /// Only calls events cached by getLuaFunc. An event outside the mask or without a Lua
        /// function has no entry and does nothing.
        /// </summary>
        void CallLuaEvent(EventType et)
        {
            LuaFunction func;
            if (luaFuncs.TryGetValue(et, out func))
            {
                LuaController.Instance.callFunction(func, luaObject);
            }
        }
        public void SetLuaObject(int eventModel, string componnentName)
        {
            LuaState lua = LuaController.LuaMgr.lua;
            this.luaObject = lua[componnentName] as LuaTable;
            this.eventModel = eventModel;
            this.ComponentName = componnentName;
            this.getLuaFunc(EventType.ET_Awake);
            this.getLuaFunc(EventType.ET_Start);
            this.getLuaFunc(EventType.ET_Update);
            this.getLuaFunc(EventType.ET_FixedUpdate);
            this.getLuaFunc(EventType.ET_LateUpdate);
            this.getLuaFunc(EventType.ET_Tick);
            this.getLuaFunc(EventType.ET_OnDestroy);
            // Exposes the host object and this component to Lua before Awake runs, so the Lua
            // Awake can already use them.
            luaObject["gameObject"] = gameObject;
            luaObject["scriptComponent"] = this;
            // The Lua Awake fires here rather than from Unity's Awake, because Unity's Awake runs
            // inside AddComponent before luaObject is set.
            CallLuaEvent(EventType.ET_Awake);
        }
        void getLuaFunc(LuaBehaviour.EventType et)
        {
            // Skips events whose bit is not in eventModel. A set bit with no matching Lua function
            // stores no entry.
            if (((int)et & eventModel) == 0)
                return;
            // Functions are looked up by the names ET2Name returns, so a table field named
            // FixedUpdate serves ET_FixedUpdate.
            LuaFunction func = luaObject[ET2Name(et)] as LuaFunction;
            if (func != null)
                luaFuncs[et] = func;
        }
        public static Type GetLuaBehaviourType(int eventModel)
        {
            return typeof(LuaBehaviour);
        }
        void Start()
        {
            CallLuaEvent(EventType.ET_Start);
        }
        void Update()
        {
            CallLuaEvent(EventType.ET_Update);
        }
        void FixedUpdate()
        {
            CallLuaEvent(EventType.ET_FixedUpdate);
            // The counter advances on every fixed step whether or not Tick is in the mask; with
            // tickMaxCount 3, Tick fires on the 3rd, 6th and 9th steps.
            tickCount++;
            if(tickCount >= MainTick.tickMaxCount)
            {
                CallLuaEvent(EventType.ET_Tick);
                tickCount = 0;
            }
        }
        void LateUpdate()
        {
            CallLuaEvent(EventType.ET_LateUpdate);
        }
        void OnDestroy()
        {
            // The Lua OnDestroy runs first, while the table still holds gameObject and
            // scriptComponent and its handle is still live.
            CallLuaEvent(EventType.ET_OnDestroy);
            // Clearing these fields drops the table's references to the object and component being
            // destroyed.
            luaObject["gameObject"] = null;
            luaObject["scriptComponent"] = null;
            foreach(var pair in luaFuncs)
               pair.Value.Dispose();
            luaFuncs.Clear();
            luaObject.Dispose();
            luaObject = null;
        }
        void clearLuaFunc(LuaBehaviour.EventType et)
        {
            var name = ET2Name(et);
            LuaFunction func = luaObject[name] as LuaFunction;
            if (func != null)
            {
                luaObject.Dispose();
                func.Dispose();
                luaObject[name] = null;
            }
        }
    }
}
