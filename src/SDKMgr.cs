/*
 * Routes login, logout, payment and game-center requests to a platform SDK object and turns the
 * string results sent back into listener calls. SDKBase is the fallback that, with no SDK, sends
 * login and payment straight to the Lua no-channel flows. SDKMgr holds one SDK object and one
 * listener of each kind; login and Pay store their listener before calling the SDK, so a later
 * result reaches the listener of the most recent request. Instance is null until Awake has run.
 */
using UnityEngine;

public class SDKBase{
    public SDKBase() { }  //构造函数

    /// <summary>
    /// Does nothing by default; subclasses pass flag to their SDK.
    /// </summary>
    public virtual void Init(int flag = 0) { }

    public virtual void login() {
        Debug.Log("当前登陆为编辑器状态！");
        SdkUtils.GoLuaNoneChannelLoginPanel();
    }

    public virtual void LogOut()
    {       
    }

    /// <summary>
    /// With no SDK the payment is treated as finished at once and forwarded with the same id.
    /// </summary>
    public virtual void Pay(string rid)
    {
        Debug.Log("编辑器状态，支付申请的充值id为："+rid);
        SdkUtils.GoLuaNoneChannelBuyPanel(rid);
    }

    public virtual void GameCenter() { }

}

public class SDKMgr : MonoBehaviour
{
    // 充值回调
    public interface PayListener
    {
        void OnSuccess(string uid);
        void OnCancel();
        void OnFail();
    }
    // 登录回调
    public interface LoingListener
    {
        void OnSuccess(string uid);
        void OnCancel();
        void OnFail();
    }

    public static SDKMgr Instance { get { return mInstance; } }
    private static SDKMgr mInstance;

    private SDKBase mSdkApi;
    private LoingListener  mLoingListener;
    private PayListener mPayListener;


   void Awake()
    {
        // The last SDKMgr to wake becomes the shared instance.
        mInstance = this;
        // Always SdkForAndroid here, whatever the platform.
        mSdkApi = new SdkForAndroid();
    }

    /// <summary>
    /// Result rule, shared with PayCallBack: null or empty means failure, "-1" means cancel, and
    /// any other string goes to OnSuccess, so "abc" gives OnSuccess("abc"). With no listener stored
    /// the result is dropped.
    /// </summary>
    private void LoginCallBack(string result)
    {
        if (string.IsNullOrEmpty(result))
        {
             if(mLoingListener != null)
                mLoingListener.OnFail();
        }
        else if (result.Equals("-1"))
        {
            if (mLoingListener != null)
                mLoingListener.OnCancel();
        }
        else
        {
            if (mLoingListener != null)
                mLoingListener.OnSuccess(result);
        }
    }

    private void PayCallBack(string result)
    {
        if (string.IsNullOrEmpty(result))
        {
            if (mPayListener != null)
                mPayListener.OnFail();
        }
        else if (result.Equals("-1"))
        {
            if (mPayListener != null)
                mPayListener.OnCancel();
        }
        else
        {
            if (mPayListener != null)
                mPayListener.OnSuccess(result);
        }
    }

    public void Init(int flag = 0) { mSdkApi.Init(flag); }

    public void login(LoingListener callBack)
    {
        // Replaces any earlier listener, so overlapping logins all report to the newest one.
        mLoingListener = callBack;
        mSdkApi.login();
    }

    public void LogOut()
    {       
            mSdkApi.LogOut();
    }

    public void Pay(string id, PayListener callBack)
    {
        mPayListener = callBack;
        mSdkApi.Pay(id);
    }

    public void GameCenter() { mSdkApi.GameCenter(); }
}
