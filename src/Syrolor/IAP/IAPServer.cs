using System;
using LitJson;

namespace Syrolor.IAP
{
    /// <summary>
    /// The IAP service's address as the settings shipped in Resources give it (Configs/Server, the
    /// server named "IAP"); IAPConfig's IP and Port start from it.
    /// </summary>
    public static class IAPServer
    {
        public static readonly Uri Url = Load();

        static Uri Load()
        {
            JsonData servers = JsonMapper.ToObject(OMH2FileUtil.LoadResourcesFile("Configs/Server"))["servers"];
            for (int i = 0; i < servers.Count; i++)
            {
                if ((string)servers[i]["name"] == "IAP")
                {
                    return new Uri((string)servers[i]["url"]);
                }
            }
            return null;
        }
    }
}
