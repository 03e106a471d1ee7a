namespace AlnoZa.Utils
{
    /// <summary>
    /// Addresses of the company's web site. "{lang}" in a template stands for the language part
    /// that LocaleUtils fills in. The site is not reachable from here; the addresses use the
    /// reserved example domain.
    /// </summary>
    public static class DvsUrls
    {
        public const string kHttpPrefix = "http://";
        public const string kHttpsPrefix = "https://";
        public const string CompanyWwwRoot = "www.alnoza.example";
        public const string CompanyRootUrl = kHttpsPrefix + CompanyWwwRoot + "/";
        public const string CompanyWwwRootUrlLangTemplate = kHttpPrefix + CompanyWwwRoot + "/{lang}";
        public const string StoreUrl = kHttpPrefix + CompanyWwwRoot + "/{lang}store/";
        public const string SupportUrl = CompanyRootUrl + "support/";
        public const string DonateUrl = CompanyRootUrl + "donate/";
        public const string ForumsUrlPart = "forums/";
        public const string GuidesUrlPart = "guides/";
        public const string FaqErrDldPart = "faq/download-errors/";
        public const string FromDvsAppPart = "?from=app";
        public const string AboutCuda = CompanyRootUrl + "about-cuda/";
        public const string AboutAti = CompanyRootUrl + "about-ati/";
        public const string TwitterRedirectUrlTemplate = CompanyRootUrl + "{lang}redirect/twitter/";
        public const string FacebookRedirectUrlTemplate = CompanyRootUrl + "{lang}redirect/facebook/";
        public const string GooglePlusRedirectUrlTemplate = CompanyRootUrl + "{lang}redirect/googleplus/";
    }
}
