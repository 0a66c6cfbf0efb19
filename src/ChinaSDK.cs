/*
 * Static bridge from C# to a Java class on Android. Each method packs its arguments into an object
 * array and calls the Java static method with the matching name, and reads no return value back.
 * Nothing here keeps state between calls, so callers must handle ordering themselves, such as
 * initializing before login or payment. Results do not come back through these methods.
 */
using UnityEngine;

/// <summary>
/// Each call creates a new AndroidJavaClass for fullClassName, invokes a static method on it and
/// disposes it, so the method names used here must match the Java side.
/// </summary>
public class ChinaSDK : MonoBehaviour {

	/// <summary>
	/// Fully qualified name of the Java class that every method looks up again.
	/// </summary>
	private static string fullClassName = "com.seldaro.y1.MainActivity";
	private static string appId = "YOUR_APP_ID";
	private static string appKey = "YOUR_APP_KEY";

	public static void Init(){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			// Sent as two Java strings, in the order id, then key.
			jc.CallStatic("unityInit", new object[]{appId, appKey});
			jc.Dispose();
		}
	}

	public static void Login(string loginStr){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			jc.CallStatic("unityLogin", new object[]{loginStr});
			jc.Dispose();
		}
	}

	public static void SubmitInfo(int userExtraDataType ,string userId,string roleId,string roleName,string roleLevel,long roleCTime,string payLevel,int serverId,string serverName,string userName,string extension){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			// Element order and boxed types make up the Java signature: int, String, String,
			// String, String, long, String, int, String, String, String. Reordering a parameter or
			// changing its type needs the same change on the Java side.
			jc.CallStatic("unitySubmitInfo", new object[]{userExtraDataType, userId, roleId, roleName, roleLevel, roleCTime, payLevel, serverId, serverName, userName, extension});
			jc.Dispose();
		}
	}

	public static void Logout(){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			jc.CallStatic("unityLogout", new object[]{});
			jc.Dispose();
		}
	}

	public static void ExitGame(){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			jc.CallStatic("unityExit", new object[]{});
			jc.Dispose();
		}
	}

	public static void Pay(int coinNum ,int ratio, string productId,string productName,string productDesc, float payPrice, int buyNum, string roleId,string roleName, int roleLevel, string serverId, string serverName,string vip, string payOrderId, string payNotifyUrl, string extension){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			// Sixteen arguments. payPrice goes as a float and roleLevel as an int, while serverId
			// is a string here rather than the int used by SubmitInfo. The Java parameter types
			// must follow this list exactly.
			jc.CallStatic("unityPay", new object[]{coinNum, ratio, productId, productName, productDesc, payPrice, buyNum, roleId, roleName, roleLevel, serverId, serverName, vip, payOrderId, payNotifyUrl, extension});
			jc.Dispose();
		}
	}

	public static void Order(int userID , string rechargeID, string productId,string productName, float payPrice, int buyNum, string roleId,string roleName, string serverId, string serverName , string payNotifyUrl){
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if (jc != null) {
			// Eleven arguments, starting with the numeric user id. payPrice is again sent as a
			// float.
			jc.CallStatic("unityOrder", new object[]{userID, rechargeID, productId, productName, payPrice, buyNum, roleId, roleName, serverId, serverName, payNotifyUrl});
			jc.Dispose();

		}
	}
	public static void PrintInJava(string str){
		// Logging locally first means the text is recorded before the Java call is attempted.
		Dabuger.Dabug.Log(str);
		AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
		if(jc != null){
			jc.CallStatic("UnityCall",new object[]{str});
			jc.Dispose();
		}
	}
}
