using System;
using System.IO;
using LuaInterface;
using Xunit;

namespace LuaBridgeSample
{
    public class Animal : UnityEngine.Object { public int hp = 10; public string Hello(string s) { return "hello " + s + " from " + name; } }
    public class Dog : Animal { public string Bark(int n) { return string.Concat(System.Linq.Enumerable.Repeat("woof", n)); } }
    public enum Color { Red, Green, Blue }
    public static class Cfg { public static int level = 3; public static string title = "加载中"; public static Color color = Color.Green; public static Dog dog = new Dog { name = "rex" }; }

    // Bindings written in the style of the generated src/*Wrap.cs files.
    public static class AnimalWrap
    {
        public static void Register(IntPtr L)
        {
            LuaScriptMgr.RegisterLib(L, "Sample.Animal", typeof(Animal), new LuaMethod[] { new LuaMethod("Hello", Hello), new LuaMethod("__eq", Lua_Eq) },
                new LuaField[] { new LuaField("hp", get_hp, set_hp) }, typeof(UnityEngine.Object));
        }
        static int Hello(IntPtr L)
        {
            LuaScriptMgr.CheckArgsCount(L, 2);
            Animal obj = (Animal)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Sample.Animal");
            LuaScriptMgr.Push(L, obj.Hello(LuaScriptMgr.GetLuaString(L, 2)));
            return 1;
        }
        static int get_hp(IntPtr L)
        {
            Animal obj = (Animal)LuaScriptMgr.GetLuaObject(L, 1);
            if (obj == null)
            {
                if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE) LuaDLL.luaL_error(L, "unknown member name hp");
                else LuaDLL.luaL_error(L, "attempt to index hp on a nil value");
            }
            LuaScriptMgr.Push(L, obj.hp);
            return 1;
        }
        static int set_hp(IntPtr L) { ((Animal)LuaScriptMgr.GetLuaObject(L, 1)).hp = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
        static int Lua_Eq(IntPtr L)
        {
            LuaScriptMgr.CheckArgsCount(L, 2);
            LuaScriptMgr.Push(L, LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object == LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object);
            return 1;
        }
    }

    public static class DogWrap
    {
        public static void Register(IntPtr L)
        {
            LuaScriptMgr.RegisterLib(L, "Sample.Dog", typeof(Dog), new LuaMethod[] { new LuaMethod("Bark", Bark), new LuaMethod("New", _New), new LuaMethod("GetClassType", GetClassType) },
                new LuaField[0], typeof(Animal));
        }
        static int Bark(IntPtr L)
        {
            LuaScriptMgr.CheckArgsCount(L, 2);
            Dog obj = (Dog)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Sample.Dog");
            LuaScriptMgr.Push(L, obj.Bark((int)LuaScriptMgr.GetNumber(L, 2)));
            return 1;
        }
        static int _New(IntPtr L)
        {
            if (LuaDLL.lua_gettop(L) == 1) { LuaScriptMgr.PushObject(L, new Dog { name = LuaScriptMgr.GetLuaString(L, 1) }); return 1; }
            LuaDLL.luaL_error(L, "invalid arguments to method: Sample.Dog.New");
            return 0;
        }
        static int GetClassType(IntPtr L) { LuaScriptMgr.Push(L, typeof(Dog)); return 1; }
    }

    public static class CfgWrap
    {
        public static void Register(IntPtr L)
        {
            LuaScriptMgr.RegisterLib(L, "Cfg", typeof(Cfg), new LuaMethod[] { new LuaMethod("Add", Add), new LuaMethod("AsDog", AsDog), new LuaMethod("Call", CallBack), new LuaMethod("Sum", Sum) },
                new LuaField[] { new LuaField("level", get_level, set_level), new LuaField("title", get_title, set_title), new LuaField("color", get_color, set_color), new LuaField("dog", get_dog, null) }, typeof(object));
        }
        static int Add(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 2); LuaScriptMgr.Push(L, LuaScriptMgr.GetNumber(L, 1) + LuaScriptMgr.GetNumber(L, 2)); return 1; }
        static int AsDog(IntPtr L) { Dog d = (Dog)LuaScriptMgr.GetVarObject(L, 1); LuaScriptMgr.Push(L, d.name); return 1; }
        static int CallBack(IntPtr L)
        {
            LuaScriptMgr.CheckArgsCount(L, 2);
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 1);
            string s = LuaScriptMgr.GetLuaString(L, 2);
            Action<string> a = p => { int top = func.BeginPCall(); LuaScriptMgr.Push(L, p); func.PCall(top, 1); func.EndPCall(top); };
            a(s);
            a(s + "!");
            return 0;
        }
        static int Sum(IntPtr L)
        {
            LuaTable t = LuaScriptMgr.GetLuaTable(L, 1);
            double s = 0;
            for (int i = 1; i <= t.Count; i++) s += (double)t[i];
            t.Dispose();
            LuaScriptMgr.Push(L, s);
            return 1;
        }
        static int get_level(IntPtr L) { LuaScriptMgr.Push(L, Cfg.level); return 1; }
        static int set_level(IntPtr L) { Cfg.level = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
        static int get_title(IntPtr L) { LuaScriptMgr.Push(L, Cfg.title); return 1; }
        static int set_title(IntPtr L) { Cfg.title = LuaScriptMgr.GetString(L, 3); return 0; }
        static int get_color(IntPtr L) { LuaScriptMgr.Push(L, (Enum)Cfg.color); return 1; }
        static int set_color(IntPtr L) { Cfg.color = (Color)LuaScriptMgr.GetNetObject(L, 3, typeof(Color)); return 0; }
        static int get_dog(IntPtr L) { LuaScriptMgr.Push(L, Cfg.dog); return 1; }
    }

    public static class ColorWrap
    {
        static LuaMethod[] enums = new LuaMethod[] { new LuaMethod("Red", GetRed), new LuaMethod("Green", GetGreen), new LuaMethod("Blue", GetBlue), new LuaMethod("IntToEnum", IntToEnum) };
        public static void Register(IntPtr L) { LuaScriptMgr.RegisterLib(L, "Sample.Color", typeof(Color), enums); }
        static int GetRed(IntPtr L) { LuaScriptMgr.Push(L, Color.Red); return 1; }
        static int GetGreen(IntPtr L) { LuaScriptMgr.Push(L, Color.Green); return 1; }
        static int GetBlue(IntPtr L) { LuaScriptMgr.Push(L, Color.Blue); return 1; }
        static int IntToEnum(IntPtr L) { LuaScriptMgr.Push(L, (Color)(int)LuaDLL.lua_tonumber(L, 1)); return 1; }
    }
}

public class LuaBridgeTests : IDisposable
{
    readonly LuaScriptMgr mgr = new LuaScriptMgr();
    readonly StringWriter output = new StringWriter();

    public LuaBridgeTests()
    {
        Console.SetOut(output);
        IntPtr L = mgr.L.Handle;
        LuaBridgeSample.DogWrap.Register(L);   // before its base type: the base is found lazily
        LuaBridgeSample.ColorWrap.Register(L);
        LuaBridgeSample.CfgWrap.Register(L);
        LuaBridgeSample.AnimalWrap.Register(L);
        LuaBridgeSample.Cfg.level = 3;
        LuaBridgeSample.Cfg.dog.hp = 10;
    }

    public void Dispose() { mgr.Destroy(); }

    object Eval(string expr)
    {
        object[] r = mgr.DoString("return " + expr);
        Assert.NotNull(r);
        return r.Length == 0 ? null : r[0];
    }

    [Fact]
    public void StaticFieldsAndMethods()
    {
        Assert.Equal(3.0, Eval("Cfg.level"));
        mgr.DoString("Cfg.level = 7; Cfg.title = '正在'");
        Assert.Equal(7, LuaBridgeSample.Cfg.level);
        Assert.Equal("正在", LuaBridgeSample.Cfg.title);
        Assert.Equal(7.0, Eval("Cfg.Add(2, 5)"));
        Assert.Contains("read-only", (string)Eval("select(2, pcall(function() Cfg.dog = 1 end))"));
    }

    [Fact]
    public void ObjectsAreUserdataWithMethodsFieldsAndBaseFallback()
    {
        Assert.Equal("woofwoof|hello bob from fido|10", Eval("(function() local d = Sample.Dog.New('fido') return d:Bark(2) .. '|' .. d:Hello('bob') .. '|' .. d.hp end)()"));
        mgr.DoString("Cfg.dog.hp = 42");
        Assert.Equal(42, LuaBridgeSample.Cfg.dog.hp);
        Assert.Equal(true, Eval("Cfg.dog == Cfg.dog and rawequal(Cfg.dog, Cfg.dog) and Cfg.dog ~= Sample.Dog.New('x')"));
        Assert.Equal(typeof(LuaBridgeSample.Dog), Eval("Sample.Dog.GetClassType()"));
        Assert.Null(Eval("Cfg.dog.nothing"));
        Assert.Contains("unknown member name hp", (string)Eval("select(2, pcall(function() return Sample.Animal.hp end))"));
        Assert.Contains("':'", (string)Eval("select(2, pcall(Sample.Dog.Bark, 3, 2))"));
    }

    [Fact]
    public void EnumLibrary()
    {
        Assert.Equal(true, Eval("Sample.Color.Green == Cfg.color and Sample.Color.Red ~= Cfg.color and tostring(Sample.Color.Blue) == 'Blue'"));
        mgr.DoString("Cfg.color = Sample.Color.IntToEnum(2)");
        Assert.Equal(LuaBridgeSample.Color.Blue, LuaBridgeSample.Cfg.color);
    }

    [Fact]
    public void ErrorsFromCSharpAreLuaErrorsAPcallCatches()
    {
        Assert.Equal("false|wrong number of arguments: 2 expected, got 1", Eval("(function() local ok, e = pcall(Cfg.Add, 1) return tostring(ok) .. '|' .. e end)()"));
        Assert.Contains("bad argument #1 (number expected, got string)", (string)Eval("select(2, pcall(Cfg.Add, 'x', 1))"));
        Assert.StartsWith("InvalidCastException", (string)Eval("select(2, pcall(Cfg.AsDog, 5))"));
        Assert.Equal(2.0, Eval("Cfg.Add(1, 1)"));
    }

    [Fact]
    public void CallsIntoLuaFromCSharp()
    {
        mgr.DoString("obj = { tick = function(a, b) return (a or 0) + (b or 0), 'two' end, list = { 'a', 'b' } } lib = { sub = { v = 9 } }");
        var t = (LuaTable)mgr.lua["obj"];
        object[] r = ((LuaFunction)t["tick"]).Call(2, 3);
        Assert.Equal(new object[] { 5.0, "two" }, r);
        var list = (LuaTable)t["list"];
        Assert.Equal(2, list.Count);
        Assert.Equal("b", list[2]);
        Assert.Equal(9.0, mgr.lua["lib.sub.v"]);
        t["dog"] = LuaBridgeSample.Cfg.dog;
        Assert.Equal(true, Eval("obj.dog == Cfg.dog"));
        Assert.Equal(6.5, Eval("Cfg.Sum({1, 2, 3.5})"));
        mgr.DoString("got = {} Cfg.Call(function(s) got[#got + 1] = s end, 'hi')");
        Assert.Equal("hi!", ((LuaTable)mgr.lua["got"])[2]);
    }

    [Fact]
    public void ALuaErrorInACallFromCSharpIsReportedAndTheProgramGoesOn()
    {
        mgr.DoString("bad = function() local x = nil; return x.y end");
        Assert.Null(((LuaFunction)mgr.lua["bad"]).Call());
        Assert.Null(mgr.DoString("this is not lua"));
        mgr.DoString("Cfg.Call(function(s) error('in callback ' .. s) end, 'x')");
        string text = output.ToString();
        Assert.Contains("LuaException: ", text);
        Assert.Contains("attempt to index a nil value", text);
        Assert.Contains("in callback x!", text);
        Assert.Equal(1.0, Eval("1"));
    }
}
