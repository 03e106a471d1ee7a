using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The base of a program's main window: its settings and bundled settings, log, splash, UI
    /// culture and texts, proxy, update check, banner and statistics services, and the exit signal
    /// for its worker threads.
    /// </summary>
    public partial class DvsMain : LocalizableForm
    {
        /// <summary>
        /// The bundled setting that holds the program's title.
        /// </summary>
        public const Defs.PN App_Title_PN = Defs.PN.AppTitle;

        static PropsProvider settings;

        Splash splash;

        protected readonly PropertyManager propman = new PropertyManager();
        protected readonly AppController controller;
        protected readonly CultureManager locMgr;

        /// <summary>
        /// The host program that embeds this one; a program on its own has the dummy.
        /// </summary>
        protected IAppExtender appExtender = new DummyExtender();

        /// <summary>
        /// Set when the program is closing; worker threads stop when they see it.
        /// </summary>
        protected readonly ManualResetEvent appExitRequestedEvent = new ManualResetEvent(false);

        protected readonly UpdateChecker updateChecker;
        protected StatMgr statManager = new StatMgr();
        protected WebBanner webBanner;
        protected DownloadInstallHelper installHelper;
        protected StartupControl startupControl;

        /// <summary>
        /// The proxy the program's connections go through; null for a direct connection.
        /// </summary>
        protected WebProxy webProxy;

        /// <summary>
        /// Set when a proxy login was entered, so that downloads which failed before can be tried
        /// again.
        /// </summary>
        protected bool m_bProxyIsChanged;

        /// <summary>
        /// The link given on the command line, to be added at start-up.
        /// </summary>
        public string m_sUrlFromTheCommandLine;

        public DvsMain()
        {
            controller = new AppController(propman);
            locMgr = new CultureManager(Settings);
            updateChecker = new UpdateChecker(this, OnUpdateCheckerComplete);
            statManager.initialize();

            EGpuTranscoder gpu;
            Settings.set(Defs.PN.TranscoderAvailability.ToString(), (int)SystemHelper.GetTranscoderAvailability(out gpu));
            Settings.set(Defs.PN.TranscoderAvailableType.ToString(), (int)gpu);
        }

        /// <summary>
        /// The program's log.
        /// </summary>
        public static ILogWriter Log { get; } = Logger.GetLogger(typeof(DvsMain).Name);

        /// <summary>
        /// The program's settings, kept in settings.xml in the program's data folder; shared by
        /// all its windows.
        /// </summary>
        internal static PropsProvider Settings
        {
            get
            {
                if (settings == null)
                {
                    string name = typeof(DvsMain).Assembly.GetName().Name;
                    settings = new PropsProvider(Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, name), "settings.xml"));
                }
                return settings;
            }
        }

        /// <summary>
        /// True once a licence activation succeeded. Activations go to the licence server's
        /// stand-in, which refuses every one, so nothing sets it.
        /// </summary>
        protected bool m_bActivated { get; private set; }

        /// <summary>
        /// When set, refusing a proxy login that <see cref="CheckProxy"/> asks for ends the program.
        /// </summary>
        protected bool ExitRequested { get; set; }

        /// <summary>
        /// The executable's name (no extension); the program's name in the registry.
        /// </summary>
        protected string appAsmName
        {
            get { return GetType().Assembly.GetName().Name; }
        }

        /// <summary>
        /// The program's id, its executable's name.
        /// </summary>
        protected string Id
        {
            get { return appAsmName; }
        }

        protected string MainProgId
        {
            get { return Id; }
        }

        /// <summary>
        /// True when the program runs on its own, not embedded in a host program.
        /// </summary>
        protected bool IsInAppMode
        {
            get { return appExtender is DummyExtender; }
        }

        public PropsProvider GetProvider()
        {
            return Settings;
        }

        /// <summary>
        /// Registers the settings kept across runs.
        /// </summary>
        protected IPropsSaveToHelper GetPropsSaver()
        {
            return Settings;
        }

        protected string GetAppTitle()
        {
            return propman[App_Title_PN];
        }

        protected string getAppTitleWithVersion()
        {
            return GetAppTitle() + " " + GetType().Assembly.GetName().Version;
        }

        #region Splash

        /// <summary>
        /// Takes over the start-up picture; it is closed once the window is shown.
        /// </summary>
        public void SetSplash(Splash splash)
        {
            this.splash = splash;
        }

        protected void CloseSplash()
        {
            if (splash == null)
                return;
            if (splash.InvokeRequired)
                splash.Invoke(new MethodInvoker(splash.Close));
            else
                splash.Close();
            splash = null;
        }

        #endregion

        #region Culture and texts

        protected CultureManager GetLocalizer()
        {
            return locMgr;
        }

        /// <summary>
        /// The two-letter code of the UI language ("en").
        /// </summary>
        protected string GetLanguageCode()
        {
            return CultureInfo.GetCultureInfo(locMgr.CurrentCulture).TwoLetterISOLanguageName;
        }

        protected string GetString(string key)
        {
            return locMgr.GetString(key);
        }

        /// <summary>
        /// A text or image of the common resources; null when there is none under the name.
        /// </summary>
        protected object GetResource(string name)
        {
            return CommonData.ResourceManager.GetObject(name);
        }

        #endregion

        #region Proxy

        /// <summary>
        /// Makes sure the proxy lets the program through. When the proxy asks for a login and
        /// askForLogin is set, the user is asked for one until the proxy takes it or the user
        /// refuses; a login given is kept in the settings. The request runs on a worker thread
        /// between StartWaitForSomeActions and FinishWaitForSomeActions (which may come after
        /// this returns). False when the proxy still wants a login; then, with ExitRequested set,
        /// the program closes.
        /// </summary>
        public bool CheckProxy(bool askForLogin)
        {
            WebProxy proxy = GetWebProxy();
            if (proxy == null)
                return true;

            bool passed = true;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    passed = PassProxy(proxy, askForLogin);
                    done.Set();
                    BeginInvoke(new MethodInvoker(FinishWaitForSomeActions));
                });
                StartWaitForSomeActions();
                // A wait that returns early (or none at all) keeps the window answering, as the
                // login question comes to this thread.
                while (!done.WaitOne(50))
                    Application.DoEvents();
            }

            if (!passed && askForLogin && ExitRequested)
            {
                appExitRequestedEvent.Set();
                BeginInvoke(new MethodInvoker(Close));
            }
            return passed;
        }

        bool PassProxy(WebProxy proxy, bool askForLogin)
        {
            bool system = (NetUtils.ProxyConfiguration)Settings.getInt(Defs.CommonPN.UseProxy.ToString()) == NetUtils.ProxyConfiguration.SystemProxy;
            string userKey = (system ? Defs.PN.SystemProxyUserName : Defs.PN.ProxyUserName).ToString();
            string passwordKey = (system ? Defs.PN.SystemProxyPassword : Defs.PN.ProxyPassword).ToString();
            while (ProxyWantsLogin(proxy))
            {
                string userName = Settings.getString(userKey);
                string password = Settings.getString(passwordKey);
                bool remember = true;
                if (!askForLogin || !AskAboutProxyLogin(ref remember, ref userName, ref password, proxy.Address.Authority))
                    return false;

                Settings.set(userKey, userName);
                Settings.set(passwordKey, password);
                if (remember)
                    WriteProxySettingsToRegistry();
                proxy.Credentials = new NetworkCredential(userName, password);
                m_bProxyIsChanged = true;
            }
            return true;
        }

        /// <summary>
        /// True when a request through the proxy is answered with 407 (login required). Other
        /// failures are not the proxy's login and count as passed.
        /// </summary>
        static bool ProxyWantsLogin(WebProxy proxy)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(DvsUrls.kHttpPrefix + DvsUrls.CompanyWwwRoot + "/");
            request.Proxy = proxy;
            request.Method = "HEAD";
            request.Timeout = 15000;
            try
            {
                request.GetResponse().Close();
                return false;
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                return response != null && response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired;
            }
        }

        /// <summary>
        /// Copies the proxy settings kept in the program's registry key into the settings; the
        /// system proxy's address and port come from the system.
        /// </summary>
        protected void ReadProxySettingsFromRegistry()
        {
            string key = Programs.DVS_REG_KEY;
            Settings.set(Defs.CommonPN.UseProxy.ToString(), Regedit.ReadInt(false, key, Defs.CommonPN.UseProxy.ToString(), (int)NetUtils.ProxyConfiguration.SystemProxy));
            foreach (Defs.PN name in ProxyNames)
                Settings.set(name.ToString(), Regedit.ReadString(false, key, name.ToString(), ""));

            Uri probe = new Uri(DvsUrls.CompanyRootUrl);
            Uri system = WebRequest.GetSystemWebProxy().GetProxy(probe);
            bool hasSystemProxy = system != null && system != probe;
            Settings.set(Defs.PN.SystemProxyAddress.ToString(), hasSystemProxy ? system.Host : "");
            Settings.set(Defs.PN.SystemProxyPort.ToString(), hasSystemProxy ? system.Port.ToString() : "");
        }

        /// <summary>
        /// Keeps the proxy settings in the program's registry key.
        /// </summary>
        protected void WriteProxySettingsToRegistry()
        {
            string key = Programs.DVS_REG_KEY;
            Regedit.WriteValue(false, key, Defs.CommonPN.UseProxy.ToString(), Settings.getInt(Defs.CommonPN.UseProxy.ToString()));
            foreach (Defs.PN name in ProxyNames)
                Regedit.WriteValue(false, key, name.ToString(), Settings.getString(name.ToString()) ?? "");
        }

        static readonly Defs.PN[] ProxyNames =
        {
            Defs.PN.ProxyAddress, Defs.PN.ProxyPort, Defs.PN.ProxyUserName, Defs.PN.ProxyPassword,
            Defs.PN.SystemProxyUserName, Defs.PN.SystemProxyPassword
        };

        /// <summary>
        /// Puts the proxy settings into effect for the program's connections.
        /// </summary>
        protected virtual void UpdateProxySettings()
        {
            WebRequest.DefaultWebProxy = GetWebProxy() ?? WebRequest.GetSystemWebProxy();
        }

        /// <summary>
        /// The proxy of the settings; the base window connects directly: null.
        /// </summary>
        protected virtual WebProxy GetWebProxy()
        {
            return webProxy;
        }

        /// <summary>
        /// Asks for the login of a proxy; false when the user refuses. The base window has no one
        /// to ask and refuses.
        /// </summary>
        protected virtual bool AskAboutProxyLogin(ref bool bRememberPasswd, ref string userName, ref string passwd, string proxyServer)
        {
            return false;
        }

        #endregion

        #region Long actions

        /// <summary>
        /// Called on the UI thread when a long action starts; a window shows its wait here and
        /// returns when <see cref="FinishWaitForSomeActions"/> ends it.
        /// </summary>
        protected virtual void StartWaitForSomeActions()
        {
        }

        /// <summary>
        /// Called on the UI thread when the long action has ended.
        /// </summary>
        protected virtual void FinishWaitForSomeActions()
        {
        }

        #endregion

        #region Services

        /// <summary>
        /// Receives the outcome of a check that <see cref="updateChecker"/> reports.
        /// </summary>
        protected virtual void OnUpdateCheckerComplete(UpdateCheckResult result, string sNewVersion)
        {
        }

        /// <summary>
        /// The licence server's client.
        /// </summary>
        protected SubscriptionManager getSSManager()
        {
            return new SubscriptionManager();
        }

        /// <summary>
        /// Sends a usage event to the analytics server. The program has no such server, so
        /// nothing is sent.
        /// </summary>
        protected void sendDvsAnalyticsEvent(List<string> eventPath)
        {
        }

        protected Utils.AdsHelper.CommonAdsUrl GetAdsUrl()
        {
            return Utils.AdsHelper.getRandomBannerLink();
        }

        protected Utils.AdsHelper.CommonAdsUrl GetRefreshAdsUrl()
        {
            return Utils.AdsHelper.getRandomBrareniaLink();
        }

        protected Utils.AdsHelper.CommonAdsUrl GetFallbackAdsUrl()
        {
            return Utils.AdsHelper.getRandomLinkFromWhiteList();
        }

        /// <summary>
        /// Fetches the ads parameters on a worker thread, then shows a banner after the delay.
        /// </summary>
        protected void getBannerParamsAndShowBannerInThread(int delayInMs)
        {
            new Thread(() =>
            {
                Utils.AdsHelper.getAdsParams();
                // A window closed meanwhile shows no banner.
                try
                {
                    showBanner(GetAdsUrl(), delayInMs);
                }
                catch (InvalidOperationException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Shows the banner at the link in <see cref="webBanner"/>; nothing without a link or banner.
        /// </summary>
        protected virtual void showBanner(Utils.AdsHelper.CommonAdsUrl lnk, int delayInMs = 100)
        {
            if (lnk != null && webBanner != null)
                BeginInvoke(new MethodInvoker(() => webBanner.showBanner(lnk, delayInMs, 0)));
        }

        #endregion

        /// <summary>
        /// Saves the settings kept across runs. Runs when the window closes.
        /// </summary>
        protected virtual void WriteProviderValues()
        {
            Settings.Save();
        }

        protected override void OnShown(EventArgs e)
        {
            CloseSplash();
            base.OnShown(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            layoutSettings.AdjustOnDpiChange(Id);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
                appExitRequestedEvent.Set();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            WriteProviderValues();
            base.OnFormClosed(e);
        }
    }
}
