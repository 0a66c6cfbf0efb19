/*
 * Bridges SDK results into Lua: login and payment requests go to SDKMgr with callback objects, and
 * results come back as calls to functions in the Lua table call_lua_obj or to a stored recharge
 * handler. initSdkUtils must run before the login paths, since they read callLua. A Lua panel
 * registers its handler with SetRechargeCallBackFunc, and the next payment result, no-channel or
 * googleplay, invokes it once and clears it.
 */
using UnityEngine;
using LuaInterface;
using Engine;
using LitJson;

public class SdkUtils
{
    /// <summary>
    /// Fetched once by initSdkUtils; later calls keep the first table.
    /// </summary>
    public static LuaTable callLua;

    /// <summary>
    /// Only one recharge handler is pending at a time; registering again overwrites it.
    /// </summary>
    private static LuaFunction rechargeCallBackFunc;
    private static LuaTable rechargeFuncPara;
    private static LuaTable luaRechargeSelf;
    public SdkUtils() { }

    public static void initSdkUtils()
    { 
        if(callLua==null)
        {
            LuaState lua = LuaController.LuaMgr.lua;
            callLua = lua["call_lua_obj"] as LuaTable;
        }
    }

    public static void GoSDKLoginPanel()
    {
        SDKMgr.Instance.login(new LoginCallBack());
    }

    //这是用于哪个渠道登陆成功后面调用的
    public static void GoLuaLoginPanel()
    {
        // Reads the Lua function stored under googlePlayLogin, so callLua must already be set.
        LuaController.Instance.callFunction( callLua["googlePlayLogin"]);
    }

    //无渠道的登陆回调
    public static void GoLuaNoneChannelLoginPanel()
    {
        LuaController.Instance.callFunction(callLua["noneChannelLogin"]);
    }
    public static void GoSDKBuyPanel(string id)
    {
        SDKMgr.Instance.Pay(id, new PayCallBack(id));
    }
    //调用这个方法回来的包括：googleplay支付
    public static void googleplayGoLuaBuyPanel(string id, string strJson)
    {
        Debug.Log("调用了googleplay渠道的充值回调");
        rechargeGoogleplayCallFunc(id, strJson);
    }
    //调用这个方法回来的包括：无渠道支付，还有一些编辑器的支付申请响应回调
    public static void GoLuaNoneChannelBuyPanel(string id)
    {
        Debug.Log("调用了无渠道的充值回调");
        rechargeNoneChannelCallFunc(id);
    }

    static void rechargeNoneChannelCallFunc(string rid)
    {//主要是无渠道申请号的charge充值回调
        if (rechargeCallBackFunc != null)
        {
                // The true flag marks a no-channel result; the googleplay path passes false plus
                // the purchase data.
                LuaController.Instance.callFunction(rechargeCallBackFunc, luaRechargeSelf, rechargeFuncPara, rid, true);
                // Clearing function and parameters makes the handler fire at most once per
                // registration; luaRechargeSelf stays until the next registration.
                rechargeCallBackFunc = null;
                rechargeFuncPara = null;
            }
        
        }
        static void rechargeGoogleplayCallFunc(string rid, string strJson)
    {//主要是非sdk渠道申请号的googlePlay充值回调
        if (rechargeCallBackFunc != null)
        {
            // strJson must be a JSON object with purchaseData and dataSignature keys; both are
            // turned into strings and passed to Lua after rid.
            JsonData json = JsonMapper.ToObject(strJson);
            string purchaseData = json["purchaseData"].ToString();
            string dataSignature = json["dataSignature"].ToString();

            LuaController.Instance.callFunction(rechargeCallBackFunc, luaRechargeSelf,rechargeFuncPara,rid, false, purchaseData, dataSignature);
            rechargeCallBackFunc = null;
            rechargeFuncPara = null;
        }
    }

    public static void SetRechargeCallBackFunc(LuaTable panelSelf, LuaFunction func, LuaTable para)
    {
        luaRechargeSelf = panelSelf;
        rechargeCallBackFunc = func;
        rechargeFuncPara = para;
    }

    public class LoginCallBack : SDKMgr.LoingListener
    {
        public void OnSuccess(string info)
        {
            Debug.Log("LoginCallBack.OnSuccess -> info"+info);

            //Lua通知
            if (info.Equals("success"))  GoLuaLoginPanel();
           
        }
        public void OnCancel()
        { Debug.Log("LoginCallBack.OnCancel"); }

        public void OnFail()
        { Debug.Log("LoginCallBack.OnFail"); }
    }

    public class PayCallBack : SDKMgr.PayListener
    {
        string rechargeID;
        public PayCallBack(string id)
        {
            rechargeID = id;
        }

        /// <summary>
        /// The SDK's string is not forwarded; Lua receives the id given to GoSDKBuyPanel through
        /// the no-channel path.
        /// </summary>
        public void OnSuccess(string strJson)
        {
            GoLuaNoneChannelBuyPanel(rechargeID);
        }
        public void OnCancel()
        { Debug.Log("PayCallBack.OnCancel"); }

        public void OnFail()
        { Debug.Log("PayCallBack.OnFail"); }
    }
}
