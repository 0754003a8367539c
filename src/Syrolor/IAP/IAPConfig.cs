/*
 * Holds static settings read by IAPClient.Initialize: the server host and port taken from
 * IAPServer.Url, the product ids and the public key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Syrolor.IAP
{
    [Serializable]
    public class IAPConfig
    {
        public static string IP = IAPServer.Url.Host;
        public static string Port = IAPServer.Url.Port.ToString();

        /// <summary>
        /// Null until assigned; it must be set before IAPClient.Initialize, which calls ToArray on
        /// it.
        /// </summary>
        public static List<string> ProductIdList;
        public static string PublicKey = string.Empty;
    }
}
