// Stand-in for the usage-statistics client that reports to the company's statistics server.
// There is no such server here: the manager initializes and takes every event, and sends nothing.
namespace AlnoZa.AppFx
{
    public class StatMgr
    {
        private bool initialized;

        public void initialize() { initialized = true; }

        public bool isInitialized() { return initialized; }

        public void onMediaItemAdded(int urlType) { }

        public void onMediaItemAdded(int urlType, long fileSize) { }

        public void onMediaItemAdded(int urlType, string contentLength) { }

        public void onMediaItemAdded(int urlType, long downloadedBytes, string additionalParam) { }

        public void onMediaItemRequiresAuthAdded() { }

        public void onMediaItemDownloaded(int urlType) { }

        public void onMediaItemDownloaded(int urlType, long downloadedBytes) { }

        public void onMediaItemDownloaded(int urlType, string additionalParam) { }

        public void onMediaItemDownloaded(int urlType, long downloadedBytes, string additionalParam) { }

        public void onDownloadMediaItemFailed(int errorCode) { }

        public void onDownloadMediaItemFailed(int errorCode, string url) { }

        public void onConvertMediaItemFailed(int errorCode) { }

        public void onProgramCompleted(bool successful) { }

        public void onAdsShowError(string error) { }

        public void onSignatureError(string first, string second, string third) { }

        public void flushStatistics() { }
    }
}
