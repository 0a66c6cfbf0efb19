/*
 * Boots the game against a local listener and drives the SDK, in-app purchase and analytics paths
 * from Lua. Results are read back from Lua globals and the captured output. Lua runs code in the
 * booted Lua manager, and Got reads a global or a dotted field path. Each test gets its own
 * listener, and Dispose closes it and turns storePays back off so that a paying store cannot leak
 * into other tests.
 */
using System;
using System.Net;
using Engine;
using UnityEngine.Purchasing;
using Xunit;

public class SdkTests : IDisposable
{
    readonly HttpListener server = World.StartServer("");

    public void Dispose()
    {
        UnityPurchasing.storePays = false;
        server.Close();
    }

    static void Lua(string code) { LuaController.LuaMgr.DoString(code); }

    static object Got(string path) { return LuaController.LuaMgr.lua[path]; }

    static void SetChannel(string channel)
    {
        var config = new Configs.GameConfig();
        config.channelInfo.channel = channel;
        LuaConfigInfo.setChannel(config);
    }

    [Fact]
    public void GenericLoginReachesLuaAndAnUnpaidPayOnlyLogsItsFailure()
    {
        World.Boot(server);
        Lua("SdkUtils.SetRechargeCallBackFunc({}, function() recharged = true end, {})"
            + " SdkUtils.GoSDKLoginPanel() SdkUtils.GoSDKBuyPanel('1002')");
        // The condition never holds, so this just runs the loop up to the limit of 2 so that the
        // login and pay calls can finish.
        World.RunUntil(() => false, 2);
        Assert.Contains("[lua] call_lua_obj.googlePlayLogin()", World.Output.ToString());
        Assert.Contains("[android] Pay(2)", World.Output.ToString());
        Assert.Contains("PayCallBack.OnFail", World.Output.ToString());
        // The recharge callback registered first must stay unset because the payment failed.
        Assert.Null(Got("recharged"));
    }

    /// <summary>
    /// Shared script: it registers two product IDs with the store, and bought records the result
    /// table and whether Lua passed shop through as self.
    /// </summary>
    const string Buy = "IAPManager.Instance:InitPurchasing({ 'gem60', 'gem300' })"
        + " shop = {} function bought(self, data) result = data same = self == shop end";

    [Fact]
    public void StoreInitialisedWithTheLuaProductsAndAPurchaseGivesLuaTheFailureFields()
    {
        World.Boot(server);
        Lua(Buy);
        World.RunUntil(() => false, 2);
        Lua("products = IAPManager.Instance:GetProductsMetadata() IAPManager.Instance:BuyConsumable(shop, bought, { productID = 'gem60' })");
        World.RunUntil(() => false, 2);
        Assert.Contains("\"productId\":\"gem300\"", (string)Got("products"));
        Assert.Equal(true, Got("same"));
        // With storePays off the purchase fails, so success is 0 and the reason is
        // PaymentDeclined.
        Assert.Equal(0L, Convert.ToInt64(Got("result.isPurchaseSuccess")));
        Assert.Equal("gem60", Got("result.Product"));
        Assert.Equal("PaymentDeclined", Got("result.PurchaseFailureReason"));
    }

    [Fact]
    public void AStoreSetToPayByTheTestGivesLuaTheReceiptFields()
    {
        World.Boot(server);
        // Set after Boot but before Buy initialises the store.
        UnityPurchasing.storePays = true;
        Lua(Buy);
        World.RunUntil(() => false, 2);
        Lua("IAPManager.Instance:BuyConsumable(shop, bought, { productID = 'gem300' })");
        World.RunUntil(() => false, 2);
        Assert.Equal(1L, Convert.ToInt64(Got("result.isPurchaseSuccess")));
        Assert.Equal("GooglePlay", Got("result.Store"));
        Assert.Contains("\"productId\":\"gem300\"", (string)Got("result.json"));
        // The receipt carries an empty signature but still a non-empty transaction ID.
        Assert.Equal("", Got("result.signature"));
        Assert.NotEmpty((string)Got("result.TransactionID"));
    }

    /// <summary>
    /// One event per analytics output, each with a parameter that must appear in its log line.
    /// </summary>
    const string Events = "local a = AnalyticsManager.Instance a:SendFirebaseLogEvent('level_up', 'level', 3)"
        + " a:SendFacebookLogEvent('tutorial_done') a:SendKochavaLogEvent('purchase', 'gem60')";

    [Fact]
    public void AnalyticsEventsReachFirebaseFacebookAndKochavaOnChannelOne()
    {
        World.Boot(server);
        SetChannel("1");
        Lua(Events);
        // Output is read right after the call with no loop steps, so the events must be logged
        // synchronously.
        string output = World.Output.ToString();
        Assert.Contains("[firebase] level_up level=3", output);
        Assert.Contains("[facebook] tutorial_done", output);
        Assert.Contains("[kochava] purchase gem60", output);
    }

    [Fact]
    public void AnalyticsEventsAreNotSentOnOtherChannels()
    {
        World.Boot(server);
        SetChannel("2");
        Lua(Events);
        // Channel 2 must suppress all three outputs; the asserts search only for the event names
        // and one prefix.
        Assert.DoesNotContain("level_up", World.Output.ToString());
        Assert.DoesNotContain("tutorial_done", World.Output.ToString());
        Assert.DoesNotContain("[kochava]", World.Output.ToString());
    }
}
