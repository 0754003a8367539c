/*
 * Runs the purchase flow as coroutines on a lazily created singleton GameObject. StartIAP asks the
 * server for an order, starts the store purchase with a JSON payload and polls its state, then
 * steps HandleUnfinishedIAPProc to verify each stored receipt and wait for it to be removed. Every
 * outcome reaches the caller through one IAPResultEventHandler. The isBuying flag is shared by the
 * purchase and unfinished-receipt coroutines so only one runs at a time, and isLoading does the
 * same for product loading. CompleteOrder is where this code deletes a stored receipt, which the
 * post-verify wait watches for.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Syrolor.IAP
{
    public class IAPMono : MonoBehaviour
    {
        /// <summary>
        /// extraData is empty for IsBuying, a short text for Close, zipped JSON for
        /// ReceiptVerifySuccess, and the payload or receipt payload JSON for the other statuses
        /// sent here.
        /// </summary>
        public delegate void IAPResultEventHandler(IAPStatus iapStatus, string extraData);

        public enum IAPStatus
        {
            None,
            Close,
            BuyFailed,
            BuyStateError,
            ReceiptCommitError,
            ReceiptStateError,
            ReceiptVerifyError,
            UserCancel,
            IsBuying,
            ReceiptVerifySuccess,
            BuySuccess
        }

        private static IAPMono instance;
        public static IAPMono Instance
        {
            get
            {
                if (null == instance)
                {
                    // Created on first access and reused while the object exists; Unity's null
                    // check also turns true once the object is destroyed, and the next access
                    // creates a new one.
                    instance = new GameObject("_IAPMono_Instance").AddComponent<IAPMono>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Guards LoadProductInfo so only one loading coroutine runs at a time.
        /// </summary>
        bool isLoading;
        /// <summary>
        /// Set while a purchase or unfinished-receipt pass runs; both coroutines clear it before
        /// each of their yield breaks.
        /// </summary>
        bool isBuying;

        public void StartIAP(JsonData data, IAPResultEventHandler handler)
        {
            if (!isBuying)
            {
                isBuying = true;
                StartCoroutine(BuyIAPProc(data, handler));
                return;
            }

            // A second purchase while busy is refused at once with IsBuying, and no coroutine
            // starts.
            handler(IAPStatus.IsBuying, string.Empty);
        }

        IEnumerator BuyIAPProc(JsonData data, IAPResultEventHandler handler)
        {
            Debug.Log("ReadytoBuyProc start");
            JsonData buydata = new JsonData();
            // Copies only the known fields from the caller's request, so extra keys there are not
            // sent; missing ones come back null from GetJsonString.
            buydata["pf"] = IAPUtils.GetJsonString(data, "pf");
            buydata["userId"] = IAPUtils.GetJsonString(data, "userId");
            buydata["userName"] = IAPUtils.GetJsonString(data, "userName");
            buydata["deviceId"] = IAPUtils.GetJsonString(data, "deviceId");
            buydata["appId"] = IAPUtils.GetJsonString(data, "appId");
            string iapProductId = IAPUtils.GetJsonString(data, "productId");
            buydata["productId"] = iapProductId;
            buydata["osVersion"] = IAPUtils.GetJsonString(data, "osVersion");
            buydata["userId"] = IAPUtils.GetJsonString(data, "userId");
            string price = IAPUtils.GetJsonString(data, "price");
            // An empty price falls back to the store's price amount for the product, converted to
            // text.
            if (string.IsNullOrEmpty(price))
            {
                price = SyrolorIAP.GetProductPriceAmount(iapProductId).ToString();
            }
            buydata["price"] = price;

            // readytobuy_exts is sent to ReadytoBuy under the name exts.
            buydata["exts"] = IAPUtils.GetJsonString(data, "readytobuy_exts");

            Debug.Log("[IAPMono]buydata: " + JsonMapper.ToJson(buydata));
            JsonData readytobuyData = IAPClient.ReadytoBuy(buydata);
            // Read before the null check because GetJsonString returns null for a null reply.
            string orderId = IAPUtils.GetJsonString(readytobuyData, "order_id");

            // No reply, or any code other than "0", ends the purchase as Close.
            if (readytobuyData == null || !"0".Equals(IAPUtils.GetJsonString(readytobuyData, "code")))
            {
                handler(IAPStatus.Close, "readytobuy error");
                isBuying = false;
                yield break;
            }

            // This payload goes with the store purchase and is the key for GetState;
            // HandleUnfinishedIAPProc later reads these same field names from receipt payloads,
            // with verify_exts carried as exts.
            JsonData payloadData = new JsonData();
            payloadData["pf"] = IAPUtils.GetJsonString(data, "pf");
            payloadData["userId"] = IAPUtils.GetJsonString(data, "userId");
            payloadData["productId"] = iapProductId;
            payloadData["orderId"] = orderId;
            payloadData["region"] = IAPUtils.GetJsonString(data, "region");
            payloadData["exts"] = IAPUtils.GetJsonString(data, "verify_exts");
            Debug.Log("[IAPMono] payloadData: " + payloadData.ToJson());

            string payload = payloadData.ToJson();
            // A missing order id skips the Buy call and reports BuyFailed, just as Buy returning
            // false does.
            if (string.IsNullOrEmpty(orderId) || !SyrolorIAP.Buy(iapProductId, payload))
            {
                Debug.Log("[IAPMono]IAP buy error:" + payload);
                handler(IAPStatus.BuyFailed, payload);
                isBuying = false;
                yield break;
            }

            // Polls every 0.1 s with no time limit; 0 means still pending, so the loop ends only
            // when GetState returns a nonzero state.
            int state = 0;
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                state = SyrolorIAP.GetState(payload);

                if (state != 0)
                {
                    break;
                }
            }

            // -2 is reported as UserCancel and any other negative state as BuyStateError; a
            // positive state goes on to verification.
            if (state < 0)
            {
                if (state == -2)
                {
                    handler(IAPStatus.UserCancel, payload);
                }
                else
                {
                    handler(IAPStatus.BuyStateError, payload);
                }
                isBuying = false;
                yield break;
            }

            Debug.Log("[IAPMono]Buy state:" + state);

            // The verify pass is stepped inside this coroutine instead of going through
            // HandleUnfinishedIAP, which would drop the call because isBuying is still set.
            IEnumerator buyiapproc = HandleUnfinishedIAPProc(handler);
            while (buyiapproc.MoveNext())
            {
                yield return buyiapproc.Current;
            }

            isBuying = false;
            yield break;
        }

        /// <summary>
        /// Expects the plain JSON of the verify-success data, not its zipped form; it looks up the
        /// payload for orderId and deletes that receipt. A null or empty string only logs an error,
        /// and a missing orderId does nothing.
        /// </summary>
        public void CompleteOrder(string response)
        {
            string json = response;
            if (!string.IsNullOrEmpty(json))
            {
                JsonData data = JsonMapper.ToObject(json);
                string orderId = IAPUtils.GetJsonString(data, "orderId");


                if (!string.IsNullOrEmpty(orderId))
                {
                    SyrolorIAP.DeleteReceipt(SyrolorIAP.GetPayload(orderId));
                }
            }
            else
            {
                Debug.LogError("Invalid response!");
            }
        }

        public bool HasUnfinishedIAP()
        {
            SyrolorIAP.Receipt receipt = SyrolorIAP.GetReceipt();
            if (receipt == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike StartIAP, a call while busy is dropped without calling handler.
        /// </summary>
        public void HandleUnfinishedIAP(IAPResultEventHandler handler)
        {
            if (!isBuying)
            {
                isBuying = true;
                StartCoroutine(HandleUnfinishedIAPProc(handler));
            }
        }

        IEnumerator HandleUnfinishedIAPProc(IAPResultEventHandler handler)
        {
            while (true)
            {
                // Each pass takes one stored receipt; the loop ends when none remain or one fails
                // verification.
                SyrolorIAP.Receipt receipt = SyrolorIAP.GetReceipt();
                if (receipt == null)
                {
                    Debug.Log("All receipts are handled.");
                    break;
                }
                Debug.Log("[IAPMono]Recepit Payload:" + receipt.Payload);
                JsonData receiptData = JsonMapper.ToObject(receipt.Payload);
                // The store's receipt data is added to the parsed payload before it is posted to
                // Verify.
                receiptData["receipt"] = receipt.ReceiptInfo;
                Debug.Log("ReceiptInfo: ");
                Debug.Log(receipt.ReceiptInfo);

                JsonData verifyData = IAPClient.Verify(receiptData);

                if ("0".Equals(IAPUtils.GetJsonString(verifyData, "code")))
                {
                    Debug.Log("[IAPMono]Verify Success!");

                    JsonData verifySuccessData = new JsonData();
                    verifySuccessData["pf"] = IAPUtils.GetJsonString(receiptData, "pf");
                    verifySuccessData["region"] = IAPUtils.GetJsonString(receiptData, "region");
                    verifySuccessData["orderId"] = IAPUtils.GetJsonString(receiptData, "orderId");
                    verifySuccessData["exts"] = IAPUtils.GetJsonString(receiptData, "exts");
                    // This zipped JSON is what callers keep and later pass to CheckState as it is,
                    // or unzipped to CompleteOrder.
                    handler(IAPStatus.ReceiptVerifySuccess, IAPSecurity.Zip(verifySuccessData.ToJson()));

                    // Waits up to 1000 × 0.1 s, about 100 s, for the receipt to disappear; if it
                    // does not, no BuySuccess is sent and the outer loop calls GetReceipt again.
                    for (int i = 0; i < 1000; i++)
                    {
                        yield return new WaitForSeconds(0.1f);
                        if (!SyrolorIAP.HasReceipt(receipt.Payload))
                        {
                            handler(IAPStatus.BuySuccess, receipt.Payload);
                            break;
                        }
                    }
                }
                else
                {
                    // A failed verify stops the loop, so any further stored receipts wait for a
                    // later pass.
                    handler(IAPStatus.ReceiptCommitError, receipt.Payload);
                    break;
                }
            }

            isBuying = false;
            yield break;
        }

        public delegate void OnProductLoaded();

        public void LoadProductInfo(OnProductLoaded callback)
        {
            if (!isLoading)
            {
                isLoading = true;
                StartCoroutine(LoadProductInfoProc(callback));
            }
        }

        /// <summary>
        /// Retries every 0.1 s with no limit until LoadProductInfo returns true; only then is
        /// callback called and isLoading cleared.
        /// </summary>
        IEnumerator LoadProductInfoProc(OnProductLoaded callback)
        {
            while (true)
            {
                if (SyrolorIAP.LoadProductInfo())
                {
                    break;
                }
                yield return new WaitForSeconds(0.1f);
            }
            callback();
            isLoading = false;
            yield break;
        }
    }
}
