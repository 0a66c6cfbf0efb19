/*
 * Connects Unity IAP purchasing to Lua. Lua supplies the product IDs used to initialize the store,
 * starts a purchase with a callback and a data table, and later confirms it. Results arrive
 * through the IStoreListener callbacks. These fill fields of the stored Lua data table and invoke
 * the stored Lua function. Only one purchase context is held at a time, and a matched purchase
 * stays pending until ConfirmPendingPurchase is called for its product. Google Play receipts are
 * unpacked into a signature, a transaction ID and order JSON; Apple receipts are passed on as
 * their payload.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Both are set together in OnInitialized, and IsInitialized needs both to be non-null.
    /// ConfirmPendingPurchase uses controller without that check, so it must only run after
    /// initialization.
    /// </summary>
    private IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// Assigned in Awake, so the last IAPManager to wake wins.
    /// </summary>
    public static IAPManager Instance;

    /// <summary>
    /// Compared case-sensitively with the Store field of the receipt JSON to choose how the receipt
    /// is unpacked.
    /// </summary>
    public static string GOOGLE_PLAY_STORE_NAME = "GooglePlay";
    public static string APPLE_STORE_NAME = "AppleAppStore";

    /// <summary>
    /// luaFunc, luaSelf and luaData hold the context of the latest BuyConsumable call. A second
    /// purchase started before the first finishes overwrites them, so both results go to the second
    /// context.
    /// </summary>
    private LuaInterface.LuaFunction luaFunc;

    private LuaInterface.LuaTable luaSelf = null;

    private LuaInterface.LuaTable luaData = null;

    void Awake()
    {
        myInit();
    }

    void myInit()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void InitPurchasing(LuaInterface.LuaTable data)
    {
        InitializePurchasing(data);
    }

    /// <summary>
    /// Product ID of the latest purchase attempt. ProcessPurchase calls back into Lua only for a
    /// product with exactly this ID.
    /// </summary>
    private string curProductIDConsumable;

    private void InitializePurchasing(LuaInterface.LuaTable data)
    {
        // Any call after a successful initialization is ignored, so products listed in later calls
        // are never added.
        if (IsInitialized()) return;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Reads the Lua table as an array keyed from 1 to Count and adds each entry as a
        // consumable. For example, {"gem_1", "gem_2"} adds two products.
        for (int i = 1; i <= data.Count; i++) builder.AddProduct((string)data[i], ProductType.Consumable);
        // This call is asynchronous. The outcome arrives in OnInitialized or OnInitializeFailed,
        // and purchases attempted before then only log a failure.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Storing both references here makes IsInitialized true; the rest of the method only logs each
    /// product's definition and metadata.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        NGUIDebug.Log("IAPManager: OnInitialized");
        this.controller = controller;
        this.extensions = extensions;

        NGUIDebug.Log(controller.products.all.Length);
        foreach (UnityEngine.Purchasing.Product product in controller.products.all)
        {
            NGUIDebug.Log("11111111");
            NGUIDebug.Log(product.definition.id);
            NGUIDebug.Log(product.definition.storeSpecificId);
            NGUIDebug.Log(product.definition.type);
            NGUIDebug.Log(product.metadata.localizedTitle);
            NGUIDebug.Log(product.metadata.localizedPrice);
            NGUIDebug.Log(product.metadata.localizedPriceString);
            NGUIDebug.Log(product.metadata.localizedDescription);
            NGUIDebug.Log(product.metadata.isoCurrencyCode);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The failure is only logged and no Lua callback runs. controller stays null, so a later
        // InitPurchasing call tries again.
        NGUIDebug.Log("MyIAPManager: OnInitializeFailed : " + error);
    }

    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    public void BuyConsumable(LuaInterface.LuaTable luaObj, LuaInterface.LuaFunction luaFunc, LuaInterface.LuaTable data)
    {
        luaSelf = luaObj;
        this.luaFunc = luaFunc;
        this.luaData = data;
        // data must carry a string under productID. The same table is later filled with the result
        // fields and handed back to Lua.
        BuyProductID((string)data["productID"]);
    }

    private void BuyProductID(string productID)
    {
        NGUIDebug.Log("BuyProductID " + productID);

        // Set before the initialization check, so even an attempt that fails here replaces the ID
        // that ProcessPurchase matches against.
        curProductIDConsumable = productID;

        if (IsInitialized())
        {
            UnityEngine.Purchasing.Product product = controller.products.WithID(productID);

            // Neither failure branch calls the Lua callback; the attempt ends with a log line
            // only.
            if (product != null && product.availableToPurchase)
            {
                NGUIDebug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(product);
            }
            else
            {
                NGUIDebug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            NGUIDebug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        DebugPrint(e);

        string receipt = e.purchasedProduct.receipt;


        // Ordinal, exact-case comparison. A purchase of any other product is only logged and gets
        // no Lua callback.
        if (string.Equals(e.purchasedProduct.definition.id, curProductIDConsumable, System.StringComparison.Ordinal))
        {
            NGUIDebug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", e.purchasedProduct.definition.id));
            luaCallbackAfterBuyProduct(e);
        }
        else
        {
            NGUIDebug.Log("PurchaseProcessingResult Else");
        }

        // Returned in every case, so the store leaves the transaction unfinished until
        // ConfirmPendingPurchase is called with this product's ID.
        return PurchaseProcessingResult.Pending;

    }

    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        NGUIDebug.Log("MyIAPManager: OnPurchaseFailed");
        NGUIDebug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.storeSpecificId, p));
        // Passes the store-specific ID and the name of the failure reason to Lua, using the
        // context from the latest BuyConsumable call.
        luaCallbackAfterBuyProductFailed(i, p);
    }


    public void ConfirmPendingPurchase(string productID)
    {
        UnityEngine.Purchasing.Product product = controller.products.WithID(productID);
        // An ID the controller does not know does nothing.
        if (product != null)
        {
            Debug.Log("ConfirmPendingPurchase() " + productID);
            controller.ConfirmPendingPurchase(product);
        }
    }


    /// <summary>
    /// JSON shape returned by GetProductsMetadata. LitJson writes each public field under its own
    /// name.
    /// </summary>
    class MyProduct
    {
        public string productId;
        public string storeSpecificId;
        public string isoCurrencyCode;
        public string localizedDescription;
        public decimal localizedPrice;
        public string localizedPriceString;
        public string localizedTitle;
    }

    public string GetProductsMetadata()
    {
        string productsString = string.Empty;

        if (IsInitialized())
        {
            List<MyProduct> myProductList = new List<MyProduct>();

            // localizedDescription and localizedTitle are not copied here, so they stay null in
            // the JSON.
            foreach (UnityEngine.Purchasing.Product product in controller.products.all)
            {
                MyProduct myProduct = new MyProduct();
                myProduct.productId = product.definition.id;
                myProduct.storeSpecificId = product.definition.storeSpecificId;

                myProduct.localizedPrice = product.metadata.localizedPrice;
                myProduct.localizedPriceString = product.metadata.localizedPriceString;
                myProduct.isoCurrencyCode = product.metadata.isoCurrencyCode;

                myProductList.Add(myProduct);
            }

            // Produces a JSON array with one object per product. When the store is not
            // initialized, the method returns the empty string instead.
            productsString = LitJson.JsonMapper.ToJson(myProductList);
        }

        NGUIDebug.Log(string.Format("productsString={0}", productsString));

        return productsString;
    }

    private void luaCallbackAfterBuyProduct(PurchaseEventArgs e)
    {
        if (luaFunc != null)
        {
            string receipt = e.purchasedProduct.receipt;
            // The receipt is JSON with Store, TransactionID and Payload fields. For Google Play,
            // Payload is itself a JSON string. It holds signature and json, and json is another
            // JSON string, so three parses are needed.
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(receipt);
            string store = (string)jsonData["Store"];
            if (store.Equals(GOOGLE_PLAY_STORE_NAME))
            {
                printReceiptData2(receipt);
                string TransactionID = (string)jsonData["TransactionID"];
                LitJson.JsonData payload = LitJson.JsonMapper.ToObject((string)jsonData["Payload"]);
                LitJson.JsonData jSonObj1 = LitJson.JsonMapper.ToObject((string)payload["json"]);
                string signature = (string)payload["signature"];
                // Re-serializing the parsed purchase object gives Lua the purchase data as JSON
                // text.
                string json = jSonObj1.ToJson();
                string orderId = (string)jSonObj1["orderId"];

                luaData["signature"] = signature;
                luaData["TransactionID"] = TransactionID;
                luaData["json"] = json;
            }
            else if (store.Equals(APPLE_STORE_NAME))
            {
                // For Apple the Payload goes to Lua as the JsonData value itself, without further
                // parsing.
                LitJson.JsonData payload = jsonData["Payload"];
                string TransactionID = (string)jsonData["TransactionID"]; ;
                luaData["appReceipt"] = payload;
                luaData["TransactionID"] = TransactionID;
            }

            // Set for every store. A store matching neither name adds only these two fields to the
            // caller's table.
            luaData["isPurchaseSuccess"] = 1;
            luaData["Store"] = store;
            // luaSelf is passed as the self argument, so the Lua handler receives its own object
            // and the filled data table.
            Engine.LuaController.Instance.callFunction(luaFunc, luaSelf, luaData);

        }
    }

    private void luaCallbackAfterBuyProductFailed(UnityEngine.Purchasing.Product i, PurchaseFailureReason p)
    {
        // A 0 here versus the 1 set on success lets one Lua handler tell failure from success.
        luaData["isPurchaseSuccess"] = 0;
        luaData["Product"] = i.definition.storeSpecificId;
        luaData["PurchaseFailureReason"] = p.ToString();
        Engine.LuaController.Instance.callFunction(luaFunc, luaSelf, luaData);
    }

    /// <summary>
    /// Logging only: writes out the purchased product's transaction, receipt, definition and
    /// metadata.
    /// </summary>
    private void DebugPrint(PurchaseEventArgs e)
    {
        NGUIDebug.Log("========================");
        NGUIDebug.Log("MyIAPManager: ProcessPurchase");
        NGUIDebug.Log("" + e);
        NGUIDebug.Log("transactionID: " + e.purchasedProduct.transactionID.ToString());
        NGUIDebug.Log("receipt: " + e.purchasedProduct.receipt);
        NGUIDebug.Log("hasReceipt: " + e.purchasedProduct.hasReceipt.ToString());
        NGUIDebug.Log("availableToPurchase: " + e.purchasedProduct.availableToPurchase.ToString());
        NGUIDebug.Log("GetHashCode(): " + e.purchasedProduct.GetHashCode().ToString());
        NGUIDebug.Log("definition: " + e.purchasedProduct.definition);
        NGUIDebug.Log("metadata: " + e.purchasedProduct.metadata);
        NGUIDebug.Log("~~~~~~~~~~~~~~~");

        NGUIDebug.Log("metadata.isoCurrencyCode: " + e.purchasedProduct.metadata.isoCurrencyCode);
        NGUIDebug.Log("metadata.localizedDescription: " + e.purchasedProduct.metadata.localizedDescription);
        NGUIDebug.Log("metadata.localizedPrice: " + e.purchasedProduct.metadata.localizedPrice);
        NGUIDebug.Log("metadata.localizedPriceString: " + e.purchasedProduct.metadata.localizedPriceString);
        NGUIDebug.Log("metadata.localizedTitle: " + e.purchasedProduct.metadata.localizedTitle);
        NGUIDebug.Log("~~~~~~~~~~~~~~~");

        NGUIDebug.Log("definition.id: " + e.purchasedProduct.definition.id);
        NGUIDebug.Log("definition.storeSpecificId: " + e.purchasedProduct.definition.storeSpecificId);
        NGUIDebug.Log("definition.GetHashCode(): " + e.purchasedProduct.definition.GetHashCode().ToString());
        NGUIDebug.Log("definition.type: " + e.purchasedProduct.definition.type);
        NGUIDebug.Log("========================");
    }

    /// <summary>
    /// Repeats the Google Play receipt parsing just to log its parts. It assumes that nested layout
    /// and is called only on the Google Play branch.
    /// </summary>
    private void printReceiptData2(string receipt)
    {
        NGUIDebug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~2222");
        LitJson.JsonData temp = LitJson.JsonMapper.ToObject(receipt);
        string Store = (string)temp["Store"];
        string TransactionID = (string)temp["TransactionID"];
        LitJson.JsonData tempPayload = LitJson.JsonMapper.ToObject((string)temp["Payload"]);
        LitJson.JsonData tempPayload2 = LitJson.JsonMapper.ToObject((string)tempPayload["json"]);
        string json = tempPayload2.ToJson();
        string signature = (string)tempPayload["signature"];
        string orderId = (string)tempPayload2["orderId"];

        NGUIDebug.Log("Store " + Store);
        NGUIDebug.Log("TransactionID " + TransactionID);
        NGUIDebug.Log("payload " + tempPayload);
        NGUIDebug.Log("json " + json);
        NGUIDebug.Log("signature " + signature);
        NGUIDebug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~ end");
    }

    /// <summary>
    /// These classes describe the Google Play receipt layout as typed fields: Store, TransactionID,
    /// and a Payload holding the purchase data and its signature.
    /// </summary>
    [System.Serializable]
    private class GooglePurchaseReceipts
    {
        public string Store;
        public string TransactionID;
        public GooglePayload Payload;
    }

    [System.Serializable]
    private class GooglePayload
    {
        public DataJson json;
        public string signature;    
    }

    [System.Serializable]
    private class DataJson
    {
        public string orderId;
        public string packageName;
        public string productId;
        public long purchaseTime;
        public int purchaseState;
        public string purchaseToken;
    }
}
