/*
 * Singleton that links login and payment flows to Lua. Init caches the Lua table call_lua_obj and,
 * on channel "2", initializes the Android SDK bridge. The public callbacks receive SDK results and
 * forward each one to a matching function of that Lua table. The call is skipped when the function
 * is absent. Init runs from Start, so every callback relies on luaObject having been set there
 * first.
 */
using UnityEngine;
using LuaInterface;
using Dabug = Dabuger.Dabug;
using Engine;

public class LoginManager : MonoBehaviour {

    LuaState luaState = null;
    LuaTable luaObject = null;

    public enum AccountType
    {
        googlePlay = 1,
        user = 2,
        facebook = 3,
        sdk6kw = 4,
    }

    enum LoginType
    {
        google = 1,
        fb_user = 2,
        user = 3
    }

    int curAccountType;

    private static LoginManager instance = null;

    // 理解成 LoginManager.Instance 能得到  唯一的  LoginManager
    public static LoginManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        Init();
    }



    public void Init()
    {
        instance = this;

        // luaObject is null when call_lua_obj is not a table, and the callbacks below look
        // functions up on it without checking.
        luaState = Engine.LuaController.LuaMgr.lua;
        luaObject = luaState["call_lua_obj"] as LuaTable;
        if (LuaConfigInfo.getChannel() == "2")
        {
            ChinaSDK.Init();  
        }
    }

    void MyInitLua()
    {
        // Fetches again only when either cached reference is missing.
        if (!IsLuaInitialized()) 
        {
            luaState = Engine.LuaController.LuaMgr.lua;
            luaObject = luaState["call_lua_obj"] as LuaTable;
        }
    }

    public bool manualSignOut = false;


    void OnApplicationPause(bool pauseStatus)
    {
    }

    public void ChinaLogin(string loginStr){
		ChinaSDK.Login(loginStr);
    }

	public void ChinaLogout(){
		ChinaSDK.Logout();
	}

    public void OnInitSuccess(string str){
        NGUIDebug.Log("初始化成功");
        LuaFunction initSucLuaFunc = luaObject["chinaInitBack"] as LuaFunction;
		// The flag is set before the Lua call, whether or not chinaInitBack exists.
		Cons.isInitSDK = true;
		if (initSucLuaFunc != null) {
			LuaController.Instance.callFunction(initSucLuaFunc, null, null);
		}
    }

    public void OnInitFailed(string msg){
        NGUIDebug.Log("初始化失败：" + msg);

    }

	public void OnSubmitInfo(){
		LuaFunction submitInfoFunc = luaObject["chinaSubmitInfo"] as LuaFunction;
		if (submitInfoFunc != null) {
			LuaController.Instance.callFunction(submitInfoFunc, null, null);
		}
	}

    public void OnLoginSuccess(string str)
    {
        // Results that arrive while any other scene is active are dropped without reaching Lua.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "S3")
        {
            return;
        }

        // Logs only the length of the login string, 0 for null, and not its content.
        NGUIDebug.Log("OnLoginSuccess str.Length==" + (str == null ? 0 : str.Length));
		
		LuaFunction luaFunc = luaObject["chinaOnLoginSuccess"] as LuaFunction;
		if (luaFunc != null) {
			LuaController.Instance.callFunction(luaFunc, null, str);
		}

    }

	public void OnLogoutSuccess(){
        // The message goes both to the local log and to the Java side before the scene load
        // starts.
        ChinaSDK.PrintInJava("注销成功，开始切换到初始场景");
        SLoading.LoadLevelAsync(7, 0, null, null);
	}

	/// <summary>
	/// Like the callbacks around it, this passes the raw string through as the Lua function's
	/// argument, with no self table.
	/// </summary>
	public void OnOrderSuccess(string orderResult){
	LuaFunction luaFunc = luaObject["chinaOnOrderSuccess"] as LuaFunction;
		if (luaFunc != null) {
			LuaController.Instance.callFunction(luaFunc, null, orderResult);
		}
    }

	public void onPaySuccess(string paySuccess){
		LuaFunction luaFunc = luaObject["chinaOnPaySuccess"] as LuaFunction;
		if (luaFunc != null) {
			LuaController.Instance.callFunction(luaFunc, null, paySuccess);
		}
    }

	public void onPayFailure(string payFailure){
		LuaFunction luaFunc = luaObject["chinaOnPayFailure"] as LuaFunction;
		if (luaFunc != null) {
			LuaController.Instance.callFunction(luaFunc, null, payFailure);
		}
	}

	// sdk有错误会调用这个方法
	public void SDKErr(string str){
		LuaFunction luaFunc = luaObject["chinaSdkErr"] as LuaFunction;
		if (luaFunc != null) {
			LuaController.Instance.callFunction(luaFunc, null, str);
		}
	}

    [System.Serializable]
    private class LoginErrInfo
    {
        public string googleId = string.Empty;
        public string googleNickName = string.Empty;
        public string err = string.Empty;
    }

    public void SignOut()
    {
        
    }

    private void SendDebugMsgToDoor(string msg, string userName, string userId)
    {

        // Sends only when the flag is 1. JsonUtility uses the field names of LoginErrInfo
        // as the JSON keys.
        if (Cons.isSendDebugToDoor == 1)
        {
            LoginErrInfo loginErrInfo = new LoginErrInfo();
            loginErrInfo.googleId = userId;
            loginErrInfo.googleNickName = userName;
            loginErrInfo.err = msg;
            NetHttp.Instance.doDoorHttpConn(1999, JsonUtility.ToJson(loginErrInfo), null, null);
        }
       
    }

    private bool IsLuaInitialized()
    {
        return luaState != null && luaObject != null;
    }

}
