/*
 * Drives a demo purchase screen: Awake sets the product list and public key, initializes IAPClient
 * and wires four buttons, and Start resumes any stored receipts left from earlier runs. A buy
 * click sends a JSON request to IAPMono.StartIAP, and every status comes back through OnIAPResult,
 * which keeps the zipped verify-success data in response. The check-state and complete-order
 * buttons share that response field, so they only have data after a ReceiptVerifySuccess callback,
 * and complete-order clears it. Output goes through SetLogText to the on-screen text and the Unity
 * console.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using Syrolor.IAP;
public class DemoStore : MonoBehaviour {
    public Text logText;
    public Button buy;
    public Button checkState;
    public Button completeOrder;
    public Button loadProduct;



    /// <summary>
    /// Base64 gzip text passed with ReceiptVerifySuccess; null until then and null again after
    /// OnCompleteOrderClick.
    /// </summary>
    private string response;

    /// <summary>
    /// 初始化内购功能
    /// 参考产品定价设置产品Id和公钥
    /// </summary>
    void Awake() {
        //iOS申请的产品Id包含在项目中不上传到应用市场
        IAPConfig.ProductIdList = new List<string>() {
            "com.syrolorgame.armoredwarriors.499cents"
        };

        //Android上架时添加在应用市场提交的证书加密的Base64公钥
        IAPConfig.PublicKey = "YOUR_BASE64_PUBLIC_KEY";

        //IAPClient需提前初始化以避免产品列表未拉取完成后启动内购出错
        IAPClient.Initialize();

        SetLogText("Initialize");

        // RemoveAllListeners drops listeners added from script earlier, so each button keeps one
        // runtime handler; listeners set in the Inspector are not removed by it.
        buy.onClick.RemoveAllListeners();
        buy.onClick.AddListener(OnBuyButtonClick);

        checkState.onClick.RemoveAllListeners();
        checkState.onClick.AddListener(OnCheckStateClick);

        completeOrder.onClick.RemoveAllListeners();
        completeOrder.onClick.AddListener(OnCompleteOrderClick);

        loadProduct.onClick.RemoveAllListeners();
        loadProduct.onClick.AddListener(OnLoadProductClick);
    }

    void Start() {
        // Runs after this object's Awake, so IAPClient is already initialized; HandleUnfinishedIAP
        // sets IAPMono's busy flag, so a buy click during this pass is answered with IsBuying.
        if (Syrolor.IAP.IAPMono.Instance.HasUnfinishedIAP()) {
            Syrolor.IAP.IAPMono.Instance.HandleUnfinishedIAP(OnIAPResult);
        }
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    void OnBuyButtonClick() {
        if (logText != null) {
            // Clears the log so each purchase starts fresh; SetLogText then appends after an empty
            // first line.
            logText.text = string.Empty;
        }
        SetLogText("Start Buy!");

        // These keys are the ones BuyIAPProc reads; a non-empty price skips its fallback to the
        // store's price amount, and the two exts values become the exts field of the ReadytoBuy
        // request and of the payload later sent to Verify.
        JsonData buyData = new JsonData();
        //平台标识目前支持
        //Android： android
        //iOS: ios
        buyData["pf"] = SyrolorIAP.GetPlatform();
        Debug.Log("Platform: " + SyrolorIAP.GetPlatform());
        //玩家Id
        buyData["userId"] = "zip_test_0001";
        //玩家昵称
        buyData["userName"] = "TestPlayer";
        //应用包名
        buyData["appId"] = "com.syrolorgame.armoredcorps";
        //产品Id
        buyData["productId"] = "com.syrolorgame.armoredwarriors.499cents";

        //定价
        buyData["price"] = "4.99";

        buyData["deviceId"] = SystemInfo.deviceName;
        //操作系统版本
        buyData["osVersion"] = "1.0";
        //区域
        buyData["region"] = "cn";
        //额外数据，作为ReadytoBuy接口参数的exts
        buyData["readytobuy_exts"] = string.Empty;
        //额外数据，作为Verify接口参数的exts
        buyData["verify_exts"] = string.Empty;

        Syrolor.IAP.IAPMono.Instance.StartIAP(buyData, OnIAPResult);
    }

    /// <summary>
    /// Needs response from a ReceiptVerifySuccess callback; with null, the UnZip call for the log
    /// throws before any request is made. CheckState takes the zipped text as it is and unzips it
    /// itself.
    /// </summary>
    void OnCheckStateClick() {
        //response为购买成功时返回的参数
        Debug.Log("DemoStore.OnCheckStateClick response1: " + IAPSecurity.UnZip(response));
        JsonData data = IAPClient.CheckState(response);
        string stateJson = data.ToJson();
        Debug.Log("DemoStore.OnCheckStateClick response2: " + stateJson);

    }
    /// <summary>
    /// response为购买成功时返回的参数
    /// </summary>
    void OnCompleteOrderClick() {
        // CompleteOrder wants plain JSON, so the zipped response is unzipped here; a null response
        // is passed through and CompleteOrder only logs an error.
        Syrolor.IAP.IAPMono.Instance.CompleteOrder(response == null ? null : IAPSecurity.UnZip(response));
        SetLogText("OnCompleteOrderClick response: " + response);
        // Cleared so a second click sends null and logs the error instead of completing the same
        // order again.
        response = null;
    }

    /// <summary>
    /// IAP流程处理结果会在此回调处理
    /// iapStatus: 状态，定义见IAPMono.IAPStatus
    /// extraData: 一定状态下的额外数据
    /// </summary>
    void OnIAPResult(IAPMono.IAPStatus status, string extraData) {
        if (status == IAPMono.IAPStatus.ReceiptVerifySuccess) {
            // Only the verify-success data is kept; it is the zipped pf, region, orderId and exts
            // JSON built in HandleUnfinishedIAPProc.
            response = extraData;
        }
        ShowIAPText(status, " extraData: " + extraData);
    }

    void ShowIAPText(IAPMono.IAPStatus iapStatus, string msg = "") {
        string message = string.Empty;
        // IAPStatus.None has no case, so for it only msg is shown.
        switch (iapStatus) {
            case IAPMono.IAPStatus.Close:
                message = "服务关闭！";
                break;
            case IAPMono.IAPStatus.BuyFailed:
                message = "购买失败！";
                break;
            case IAPMono.IAPStatus.BuyStateError:
                message = "购买状态错误！";
                break;
            case IAPMono.IAPStatus.ReceiptCommitError:
                message = "上传凭据失败！";
                break;
            case IAPMono.IAPStatus.ReceiptStateError:
                message = "查询凭据状态失败！";
                break;
            case IAPMono.IAPStatus.ReceiptVerifyError:
                message = "凭据验证失败！";
                break;
            case IAPMono.IAPStatus.UserCancel:
                message = "用户取消购买！";
                break;
            case IAPMono.IAPStatus.ReceiptVerifySuccess:
                message = "凭据验证成功！";
                break;
            case IAPMono.IAPStatus.IsBuying:
                message = "购买中或正在处理内购！";
                break;
            case IAPMono.IAPStatus.BuySuccess:
                message = "购买成功！";
                break;
        }

        SetLogText(message + msg);
    }

    void SetLogText(string value) {
        if (logText != null) {
            // Appends on a new line; after the buy click clears the text, the log starts with an
            // empty line.
            logText.text = logText.text + System.Environment.NewLine + value;
        }
        Debug.Log(value);
    }

    void OnLoadProductClick() {

        // A click while a load is still running is ignored by IAPMono, and OnProductInfoLoaded is
        // not called for that click.
        Syrolor.IAP.IAPMono.Instance.LoadProductInfo(OnProductInfoLoaded);

    }

    /// <summary>
    /// Called only once LoadProductInfo has reported success, so the price label and amount are
    /// read after the product info has loaded.
    /// </summary>
    void OnProductInfoLoaded() {
        Debug.Log("DemoStroe.OnProductInfoLoaded");
        string ProductId = "com.syrolorgame.armoredwarriors.499cents";
        Debug.Log("OnProductInfoLoaded.PriceLabel: " + SyrolorIAP.GetProductPriceLabel(ProductId));
        Debug.Log("OnProductInfoLoaded.PriceAmount: " + SyrolorIAP.GetProductPriceAmount(ProductId));

        SetLogText(SyrolorIAP.GetProductPriceLabel(ProductId));
    }
}
