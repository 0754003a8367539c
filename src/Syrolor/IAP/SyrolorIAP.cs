/*
 * Routes in-app purchase calls from Unity to a Java plugin class on Android. SyrolorIAP forwards
 * each call to the same-named SyrolorIAPAndroid method. That method opens the Java class, invokes
 * one static method and swallows any exception, returning null, false, -1 or 0 where a value is
 * due, so callers can detect failure only through those values. A purchase is keyed by the string
 * passed to Buy, and the state, receipt and delete calls take that same string back.
 * SyrolorIAPTest mirrors most of these calls with in-memory dictionaries and a fixed receipt text.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

namespace Syrolor.IAP
{
    /// <summary>
    /// Static facade that forwards every call to SyrolorIAPAndroid. SyrolorIAPTest is never
    /// reached from here, so using it means changing these calls.
    /// </summary>
    public class SyrolorIAP
    {
        /// <summary>
        /// SyrolorIAPReceipt.
        /// </summary>
        public class Receipt
        {
            /// <summary>
            /// The payload.
            /// </summary>
            public string Payload;

            /// <summary>
            /// The receipt info.
            /// </summary>
            public string ReceiptInfo;
        }

        /// <summary>
        /// Any exception raised while building or sending the id list is caught and logged inside
        /// SyrolorIAPAndroid, so this returns normally even for a null array.
        /// </summary>
        public static void Initialize(string[] productIds)
        {
            Debug.Log("SyrolorIAP.Initialize");
            SyrolorIAPAndroid.Initialize(productIds);
        }

        public static string GetPlatform()
        {
            return SyrolorIAPAndroid.GetPlatform();
        }


        /// <summary>
        /// The purchaseId becomes the Java-side payload, so later GetState, HasReceipt and
        /// DeleteReceipt calls must pass the same string. Returns false if the plugin refuses or
        /// the call throws.
        /// </summary>
        public static bool Buy(string productId, string purchaseId)
        {
            Debug.Log("SyrolorIAP.Buy");
            return SyrolorIAPAndroid.Buy(productId, purchaseId);
        }

        /// <summary>
        /// Codes other than -1 come straight from the plugin; -1 means the Java call threw.
        /// </summary>
        public static int GetState(string purchaseId)
        {
            return SyrolorIAPAndroid.GetState(purchaseId);
        }

        /// <summary>
        /// True when the plugin returns any non-null receipt info for the id, including an empty
        /// string.
        /// </summary>
        public static bool HasReceipt(string purchaseId)
        {
            return SyrolorIAPAndroid.HasReceipt(purchaseId);
        }

        /// <summary>
        /// Asks for the plugin's current receipt without naming a purchase. Returns null when the
        /// plugin reports no payload.
        /// </summary>
        public static SyrolorIAP.Receipt GetReceipt()
        {
            Debug.Log("SyrolorIAP.GetReceipt");
            return SyrolorIAPAndroid.GetReceipt();
        }

        /// <summary>
        /// Java errors are swallowed, so a failed delete is not signalled to the caller.
        /// </summary>
        public static void DeleteReceipt(string purchaseId)
        {
            Debug.Log("SyrolorIAP.DeleteReceipt");
            SyrolorIAPAndroid.DeleteReceipt(purchaseId);

        }
        /// <summary>
        /// Finds a payload by order id, or returns null if the Java call fails.
        /// </summary>
        public static string GetPayload(string orderId)
        {
            Debug.Log("SyrolorIAP.GetPayload");
            return SyrolorIAPAndroid.GetPayload(orderId);
        }

        /// <summary>
        /// Returns false both when the plugin reports failure and when the call throws.
        /// </summary>
        public static bool LoadProductInfo()
        {
            return SyrolorIAPAndroid.LoadProductInfo();
        }
    
        /// <summary>
        /// A result of 0 can mean either a zero price or a failed Java call.
        /// </summary>
        public static double GetProductPriceAmount(string productId)
        {
            Debug.Log("SyrolorIAP.getProductPriceAmount");
            return SyrolorIAPAndroid.GetProductPriceAmount(productId);
        }
    
        /// <summary>
        /// Returns the plugin's display price text, or null on failure.
        /// </summary>
        public static string GetProductPriceLabel(string productId)
        {
            Debug.Log("SyrolorIAP.GetProductInfoPrice");
            return SyrolorIAPAndroid.GetProductPriceLabel(productId);
        }

	
    }

    /// <summary>
    /// Each method opens a fresh AndroidJavaClass handle, calls one static Java method and disposes
    /// the handle through using. No Java object is cached between calls.
    /// </summary>
    public class SyrolorIAPAndroid
    {
        /// <summary>
        /// This is the fully qualified Java class name that every call resolves. It must match the
        /// class in the Android plugin.
        /// </summary>
        private static string AndroidIAPClass = "com.syrolorgame.iap.AndroidIAP";

        public static void Initialize(string[] productIds)
        {
            try {
                // Using releases the Java class reference when the block exits, including when an
                // exception is thrown.
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    string publicKey = IAPConfig.PublicKey;

                    // The C# array is copied into a Java ArrayList so that the list can be stored
                    // as a value in the Java HashMap below.
                    AndroidJavaObject ajf_list = new AndroidJavaObject("java.util.ArrayList");
                    for (int i = 0; i < productIds.Length;++i)
                    {
                        // ArrayList.add returns a boolean, hence Call<bool>; the result is
                        // ignored.
                        ajf_list.Call<bool>("add", productIds[i]);
                    }
            
                    AndroidJavaObject ajf_params = new AndroidJavaObject("java.util.HashMap");
                    // HashMap.put returns the previous value for the key, which is null for these
                    // fresh keys.
                    ajf_params.Call<string>("put", "publicKey", publicKey) ;
                    ajf_params.Call<string>("put", "productIdList", ajf_list);
                    // The plugin's static initialize receives one map that holds both the public
                    // key and the product id list.
                    SDKPluginClass.CallStatic("initialize", ajf_params);

                }
            }
            catch(System.Exception ex)
            {
                // Only the message is logged; the caller is not told that initialization failed.
                Debug.Log(ex.Message);
            }
        }

        public static string GetPlatform()
        {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    return SDKPluginClass.CallStatic<string>("getPlatform");
                }
            }
            catch {
		
                // Null here marks a failed call, not a platform name.
                return null;
            }
        }

        /// <summary>
        /// Buy the specified productId.
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// <param name="payload">Payload.</param>
        public static bool Buy(string productId, string payload) {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
            
                    // False covers both a purchase the plugin refused and an exception.
                    return SDKPluginClass.CallStatic<bool>("buy", productId, payload);
                }
            }
            catch {
		
                return false;
            }
        }
        /// <summary>
        /// Get the state of the specified payload transaction, or -1 on error.
        /// </summary>
        /// <param name="payload">Payload.</param>
        public static int GetState(string payload) {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
            
                    return SDKPluginClass.CallStatic<int>("getState", payload);
                }
            }
            catch {
		
                return -1;
            }
        }

        /// <summary>
        /// This goes through GetReceiptInfo, so a thrown Java call also yields false. An empty info
        /// string still counts as a receipt.
        /// </summary>
        public static bool HasReceipt(string payload)
        {
            string receiptInfo = SyrolorIAPAndroid.GetReceiptInfo(payload);
            if (receiptInfo == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the receipt.
        /// </summary>
        /// <returns>The receipt.</returns>
        public static SyrolorIAP.Receipt GetReceipt()
        {
            // Uses the overload that sends no order id, so the plugin decides which payload to
            // report.
            string payload = GetPayload();
            // A null or empty payload means there is nothing to return, so no Receipt is built.
            if (string.IsNullOrEmpty(payload))
            {
                return null;
            }

            // ReceiptInfo comes from a second Java call and can be null if that call fails, even
            // though Payload is set.
            return new SyrolorIAP.Receipt()
                {Payload = payload, ReceiptInfo = GetReceiptInfo(payload)};
        }

        public static string GetPayload() {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    return SDKPluginClass.CallStatic<string>("getReceiptPayload");
                }
            }
            catch {
		
                return null;
            }
        }
        /// <summary>
        /// Both overloads call the same Java method name; the argument list selects the Java
        /// variant.
        /// </summary>
        public static string GetPayload(string orderId) {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    return SDKPluginClass.CallStatic<string>("getReceiptPayload", orderId);
                }
            }
            catch {
		
                return null;
            }
        }
        /// <summary>
        /// Returns the receipt text stored for a payload, or null when the Java call fails.
        /// </summary>
        public static string GetReceiptInfo(string payload) {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    return SDKPluginClass.CallStatic<string>("getReceiptInfo", payload);
                }
            }
            catch {
		
                return null;
            }
        }

        /// <summary>
        /// Deletes the receipt.
        /// </summary>
        /// <param name="payload"></param>
        public static void DeleteReceipt(string payload) {
            // Any Java failure is ignored silently.
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
                    SDKPluginClass.CallStatic("deleteReceipt", payload);
                }
            }
            catch {
            }
        }


        public static bool LoadProductInfo()
        {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
            
                    return SDKPluginClass.CallStatic<bool>("loadProductInfo", null);
                }
            }
            catch(System.Exception ex) {
		
                // Unlike most members here, this logs the exception message before returning the
                // fallback.
                Debug.Log(ex.Message);
                return false;
            }
        }
    
        public static double GetProductPriceAmount(string productId)
        {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
            
                    // 0 doubles as the failure value.
                    return SDKPluginClass.CallStatic<double>("getProductPriceAmount", productId);
                }
            }
            catch {
            
                return 0;
            }
        }
    
        public static string GetProductPriceLabel(string productId)
        {
            try {
                using (AndroidJavaClass SDKPluginClass = new AndroidJavaClass(AndroidIAPClass)) {
            
                    // Null means the call failed, not that the price is empty.
                    return SDKPluginClass.CallStatic<string>("getProductPriceLabel", productId);
                }
            }
            catch {
            
                return null;
            }
        }
    }

    /// <summary>
    /// Keeps purchases in static dictionaries for the life of the process. Its members differ from
    /// SyrolorIAPAndroid: Initialize takes no ids and there is no LoadProductInfo.
    /// </summary>
    public class SyrolorIAPTest
    {
        /// <summary>
        /// Maps each payload to the state code set by Buy; Buy always stores 1.
        /// </summary>
        private static Dictionary<string, int> stateMap = new Dictionary<string, int>();
        /// <summary>
        /// Maps each payload to its receipt. GetReceipt returns whichever entry enumeration yields
        /// first.
        /// </summary>
        private static Dictionary<string, SyrolorIAP.Receipt> receiptMap = new Dictionary<string, SyrolorIAP.Receipt>();

        public static void Initialize()
        {
        }

        public static string GetPlatform()
        {
            return "ohter";
        }

        /// <summary>
        /// Buy the specified productId.
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// <param name="payload">Payload.</param>
        public static bool Buy(string productId, string payload)
        {
            // Dictionary.Add throws on a repeated payload and on null, so each payload can be
            // bought once per process. If it throws here, no receipt is stored.
            stateMap.Add(payload, 1);

            SyrolorIAP.Receipt receipt = new SyrolorIAP.Receipt();
            receipt.Payload = payload;
            // Every receipt carries the same fixed info text.
            receipt.ReceiptInfo = "TestReceipt";
            receiptMap.Add(receipt.Payload, receipt);
            return true;
        }

        /// <summary>
        /// Get the state of the specified payload transaction.
        /// </summary>
        /// <param name="payload">Payload.</param>
        public static int GetState(string payload)
        {
        
            // The indexer throws KeyNotFoundException for a payload that was never bought, whereas
            // the Android path returns -1.
            return stateMap[payload];
        }

        public static bool HasReceipt(string payload)
        {
            // An empty map or a null or empty payload returns false before ContainsKey, which
            // would throw on null.
            if (null == receiptMap || receiptMap.Count <= 0
                || string.IsNullOrEmpty(payload))
            {
                return false;
            }
            return receiptMap.ContainsKey(payload);
        }

        public static SyrolorIAP.Receipt GetReceipt()
        {
            if (null == receiptMap || receiptMap.Count <= 0)
            {
                return null;
            }

            // Returns the first entry enumerated. With several receipts stored, which one comes
            // back is not tied to any payload.
            foreach (var item in receiptMap)
            {
                return item.Value;
            }
            return null;
        }

        public static void DeleteReceipt(string payload)
        {
            if (null == receiptMap || receiptMap.Count <= 0)
            {
                return;
            }
            // Remove is a no-op for an unknown payload. The entry in stateMap is kept, so GetState
            // still returns 1 after a delete.
            receiptMap.Remove(payload);
        }
        public static string GetPayload(string orderId)
        {
            if (null == receiptMap || receiptMap.Count <= 0)
            {
                return null;
            }
            foreach (KeyValuePair<string, SyrolorIAP.Receipt> receiptPair in receiptMap)
            {
                string payload = receiptPair.Key;
                // Matching is by substring. For example, orderId "A12" matches payload "A123", an
                // empty orderId matches the first payload, and a null orderId throws.
                if (payload.Contains(orderId))
                {
                    return payload;
                }
            }
            return null;
        }

        public static double GetProductPriceAmount(string productId)
        {
            // Always returns 0, whatever the productId.
            return 0;
        }

        public static string GetProductPriceLabel(string productId)
        {
            // Returns the same label for every productId.
            return "US$0.99(Test)";
        }
    }
}
