/*
 * Forwards each SDK request as a static call on a Java class through Unity's Android bridge, which
 * native code answers with result strings.
 */
using UnityEngine;

public class SdkForAndroid : SDKBase {
    private AndroidJavaClass jc;

    public SdkForAndroid() {
        jc = new AndroidJavaClass("com.sdk.API");   //连接到Android端代码实现的类
    }

    public override void Init(int flag) {
        // Each call is skipped when jc is null.
        if (jc != null){
            jc.CallStatic("Init",flag); //调用静态方法
        }
    }

    public override void login() {
        if (jc != null)
            jc.CallStatic("login"); //调用静态方法
    }

    public override void LogOut() {
        if (jc != null)
            jc.CallStatic("LogOut"); //调用静态方法
    }

    public override void Pay(string rid) {
        // Maps recharge ids "1001" to "1006" onto 1 to 6; any other id, null included, stays -1
        // and is still sent to Pay.
        int id = -1;
        if (rid == "1001")
        {
            id = 1;
        }
        else if (rid == "1002")
        {
                id = 2;
        }
        else if (rid == "1003")
        {
                id = 3;
        }
        else if (rid == "1004")
        {
                id = 4;
        }
        else if (rid == "1005")
        {
                id = 5;
        }
        else if (rid == "1006")
        {
                id = 6;
        }
        if (jc != null)
            jc.CallStatic("Pay",id); //调用静态方法
    }

    public override void GameCenter() {
        if (jc != null)
            jc.CallStatic("GameCenter"); //调用静态方法
    }
}
