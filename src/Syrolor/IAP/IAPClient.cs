/*
 * Sends JSON requests wrapped as gzip and Base64 by HTTP POST to three endpoints of one server and
 * unwraps the replies the same way. Initialize must run first: it hands the configured product ids
 * to SyrolorIAP.Initialize and builds the endpoint URLs from IAPConfig, which stay empty until
 * then.
 */
using System;
using System.Net;
using LitJson;
using UnityEngine;

namespace Syrolor.IAP
{
    public class IAPClient
    {
        public static void Initialize()
        {
            SyrolorIAP.Initialize(IAPConfig.ProductIdList.ToArray());
            string url = "http://" + IAPConfig.IP + ":" + IAPConfig.Port + "/";
            READYTOBUY_URL = url + "iapservice/ReadytoBuy";
            VERIFY_URL = url + "iapservice/Verify";
            CHECKSTATE_URL = url + "iapservice/CheckState";
        }

        public static JsonData ReadytoBuy(JsonData reqdata)
        {
            return GetData(reqdata, READYTOBUY_URL);
        }

        public static JsonData Verify(JsonData reqdata)
        {
            return GetData(reqdata, VERIFY_URL);
        }
        /// <summary>
        /// Takes the zipped string passed with ReceiptVerifySuccess and unzips it into the JSON
        /// object that is posted.
        /// </summary>
        public static JsonData CheckState(string data)
        {
            return GetData(JsonMapper.ToObject(IAPSecurity.UnZip(data)), CHECKSTATE_URL);
        }

        /// <summary>
        /// Returns null when there is no request or the reply body is empty; callers rely on
        /// IAPUtils.GetJsonString turning a null object into a null field.
        /// </summary>
        static JsonData GetData(JsonData reqdata, string url)
        {
            string response = PostString(reqdata, url);
            Debug.Log("GetData response: " + response);
            if (string.IsNullOrEmpty(response))
            {
                return null;
            }
            string json = IAPSecurity.UnZip(response);
            return JsonMapper.ToObject(json);
        }

        static string PostString(JsonData reqdata, string url)
        {
            if (reqdata == null)
            {
                return null;
            }
            // UploadString blocks until the server answers; IAPMono calls this from coroutines, so
            // the frame waits for each request, and WebClient errors surface as exceptions.
            using (WebClient client = new WebClient())
            {
                string sendData = IAPSecurity.Zip(reqdata.ToJson());
                string rtnData = client.UploadString(new Uri(url), sendData);
                return rtnData;
            }
        }
        static void PostStringAsync(JsonData reqdata, string url, UploadStringCompletedEventHandler handler)
        {
            if (reqdata == null)
            {
                return;
            }
            using (WebClient client = new WebClient())
            {
                // The handler is attached before the upload starts so the completion event cannot
                // fire unobserved.
                client.UploadStringCompleted += handler;
                string sendData = IAPSecurity.Zip(reqdata.ToJson());
                client.UploadStringAsync(new Uri(url), sendData);
            }
        }

        static string READYTOBUY_URL = string.Empty;
        static string VERIFY_URL = string.Empty;
        static string CHECKSTATE_URL = string.Empty;
    }
}
