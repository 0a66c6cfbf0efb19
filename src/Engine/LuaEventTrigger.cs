/*
 * Routes NGUI input notifications on a GameObject to Lua functions, with one function per Trigger
 * kind. The Add overloads register a function, and optionally two Lua tables, for each trigger,
 * and all triggers share one component on the object. Each handler checks that its trigger was
 * registered, then calls the function with the self table, the object table and the event's value,
 * using null for any table that was not given. OnDestroy disposes every stored handle, so the
 * component owns whatever was passed to Add.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
namespace Engine
{
    [AddComponentMenu("NGUI/Lua/Lua EventTrigger")]
    public class LuaEventTrigger : MonoBehaviour
    {
        public enum Trigger
        {
            OnHover, // 鼠标滑过
            OnPress, // 鼠标按下
            OnSelect, // 选中,适用于标签
            OnClick, //点击
            OnDoubleClick, // 双击
            OnDragStart,	// 拖拽开始
            OnDrag, // 拖拽中
            OnDragOver, // 拖拽越过
            OnDragOut, // 拖拽移出
            OnDragEnd, // 拖拽结束
            OnDrop, // 拖拽到 丢弃目标上
            OnSubmit,	// 选中状态下
            OnTooltip, // 提示
            OnKey,	// 键盘
            OnScroll // 使用滚轮
        };

        /// <summary>
        /// The three maps are keyed by Trigger and filled independently; funcs decides whether a
        /// trigger is handled, while the two table maps may have no entry for it.
        /// </summary>
        public Dictionary<Trigger, LuaFunction> funcs = new Dictionary<Trigger, LuaFunction>();
        public Dictionary<Trigger, LuaTable> luaObjs = new Dictionary<Trigger, LuaTable>();
        public Dictionary<Trigger, LuaTable> luaSelfs = new Dictionary<Trigger, LuaTable>();
        /// <summary>
        /// Reuses an existing component on the object, so several triggers share one. Adding a
        /// trigger again replaces its earlier function and tables, whose handles are released.
        /// </summary>
        public static LuaEventTrigger Add(GameObject go, Trigger trigger, LuaFunction func)
        {
            LuaEventTrigger listener = go.GetComponent<LuaEventTrigger>();
            if (listener == null) listener = go.AddComponent<LuaEventTrigger>();
            LuaFunction old;
            if (listener.funcs.TryGetValue(trigger, out old) && old != null && old != func) old.Dispose();
            listener.funcs[trigger] = func;
            return listener;
        }
        /// <summary>
        /// Calls the three-argument Add first, so the function is replaced the same way; luaSelfs
        /// is left untouched, so a self table registered earlier for this trigger stays in place.
        /// </summary>
        public static LuaEventTrigger Add(GameObject go, Trigger trigger, LuaFunction func, LuaTable luaObj)
        {
            LuaEventTrigger listener = LuaEventTrigger.Add(go, trigger, func);
            LuaTable old;
            if (listener.luaObjs.TryGetValue(trigger, out old) && old != null && old != luaObj) old.Dispose();
            listener.luaObjs[trigger] = luaObj;
            return listener;
        }
        /// <summary>
        /// Builds on the four-argument Add, so all three maps are updated for the trigger.
        /// </summary>
        public static LuaEventTrigger Add(GameObject go, Trigger trigger, LuaFunction func, LuaTable luaObj, LuaTable luaSelf)
        {
            LuaEventTrigger listener = LuaEventTrigger.Add(go, trigger, func, luaObj);
            LuaTable old;
            if (listener.luaSelfs.TryGetValue(trigger, out old) && old != null && old != luaSelf) old.Dispose();
            listener.luaSelfs[trigger] = luaSelf;
            return listener;
        }
        void CallLuaScript(Trigger trigger, params object[] param)
        {
            // CheckEvent only tests that the key exists, so an entry registered with a null
            // function is skipped here.
            if (funcs[trigger] == null) return;
            var luaSelf = luaSelfs.ContainsKey(trigger) ? luaSelfs[trigger] : null;
            var luaObj = luaObjs.ContainsKey(trigger) ? luaObjs[trigger] : null;
            // Lua receives the self table, the object table and the value, in that order. Handlers
            // that pass a literal null bind it as the whole params array, so param is null and the
            // value sent is null. A handler with a value gets a one-element array, and only
            // param[0] is forwarded.
            LuaController.Instance.callFunction(funcs[trigger], luaSelf,luaObj, param == null ? null : param[0]);
        }
        bool CheckEvent(Trigger evt)
        {
            return funcs.ContainsKey(evt);
        }
        void OnSubmit()
        {
            if (CheckEvent(Trigger.OnSubmit))
                CallLuaScript(Trigger.OnSubmit, null);
        }
        void OnClick()
        {
            if (CheckEvent(Trigger.OnClick))
                CallLuaScript(Trigger.OnClick, null);
        }
        void OnDoubleClick()
        {
            if (CheckEvent(Trigger.OnDoubleClick))
                CallLuaScript(Trigger.OnDoubleClick, null);
        }
        void OnHover(bool isOver)
        {
            if (CheckEvent(Trigger.OnHover))
                CallLuaScript(Trigger.OnHover, isOver);
        }
        void OnPress(bool pressed)
        {
            if (CheckEvent(Trigger.OnPress))
                CallLuaScript(Trigger.OnPress, pressed);
        }
        void OnSelect(bool selected)
        {
            if (CheckEvent(Trigger.OnSelect))
                CallLuaScript(Trigger.OnSelect, selected);
        }
        void OnScroll(float delta)
        {
            if (CheckEvent(Trigger.OnScroll))
                CallLuaScript(Trigger.OnScroll, delta);
        }
        void OnDragStart()
        {
            if (CheckEvent(Trigger.OnDragStart))
                CallLuaScript(Trigger.OnDragStart, null);
        }
        void OnDrag(Vector2 delta)
        {
            if (CheckEvent(Trigger.OnDrag))
                CallLuaScript(Trigger.OnDrag, delta);
        }
        void OnDragOver()
        {
            if (CheckEvent(Trigger.OnDragOver))
                CallLuaScript(Trigger.OnDragOver, null);
        }
        void OnDragOut()
        {
            if (CheckEvent(Trigger.OnDragOut))
                CallLuaScript(Trigger.OnDragOut, null);
        }
        void OnDragEnd()
        {
            if (CheckEvent(Trigger.OnDragEnd))
                CallLuaScript(Trigger.OnDragEnd, UICamera.hoveredObject);
        }
        void OnDrop(GameObject go)
        {
            if (CheckEvent(Trigger.OnDrop))
                CallLuaScript(Trigger.OnDrop, go);
        }
        void OnKey(KeyCode key)
        {
            if (CheckEvent(Trigger.OnKey))
                CallLuaScript(Trigger.OnKey, key);
        }
        void OnTooltip(bool show)
        {
            if (CheckEvent(Trigger.OnTooltip))
                CallLuaScript(Trigger.OnTooltip, show);
        }
        void OnDestroy()
        {
            // Null entries are skipped because Add stores whatever handles it is given, including
            // null.
            foreach (var pair in funcs)
                if (pair.Value != null) pair.Value.Dispose();
            foreach (var pair in luaObjs)
                if (pair.Value != null) pair.Value.Dispose();
            foreach (var pair in luaSelfs)
                if (pair.Value != null) pair.Value.Dispose();
            // The maps are cleared after disposal so that no entry keeps pointing at a released
            // handle.
            funcs.Clear();
            luaObjs.Clear();
            luaSelfs.Clear();
        }
    }
}
