using System;
using System.Collections.Generic;
using UnityEngine;

namespace Syrolor.IAP
{
    [Serializable]
    public class IAPConfig
    {
        public static string IP = "iap-server.example";
        public static string Port = "8090";

        public static List<string> ProductIdList;
        public static string PublicKey = string.Empty;
    }
}
