using System;

namespace Syrolor.IAP
{
    /// <summary>
    /// The IAP service's address as the settings shipped in Resources give it (Configs/Server, the
    /// server named "IAP"); IAPConfig's IP and Port start from it.
    /// </summary>
    public static class IAPServer
    {
        public static readonly Uri Url = new Uri(TAConfig.ServerUrl("IAP"));
    }
}
