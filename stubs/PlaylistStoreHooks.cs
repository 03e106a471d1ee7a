// Stand-in for the obfuscator's instance hook that the download-list store's constructor calls
// (RegisterInstance(this), like dlmgr's hook in ObfuscatorHooks.cs). It has no work to do here.
namespace DownloadQueueStore
{
	internal partial class PlaylistStore
	{
		private static void RegisterInstance(object instance) { }
	}
}
