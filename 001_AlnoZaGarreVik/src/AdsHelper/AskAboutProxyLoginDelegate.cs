namespace AlnoZa.AdsHelper
{
    /// <summary>Asks for the proxy login; false when the user refused.</summary>
    public delegate bool AskAboutProxyLoginDelegate(ref bool rememberPassword, ref string userName, ref string password, string proxyServer);
}
