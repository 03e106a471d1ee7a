// Stand-ins for the obfuscator's start-up hooks (runtime initialisers and anti-tamper calls that
// the protector injected into the program, such as the instance hook in the download-list store).
// They have no work to do in this build: each is empty.

internal static class ResourceHost
{
	internal static class AppBootstrap
	{
		internal static void Initialize() { }
	}
}

namespace FreeAllDownload
{
	public partial class dlmgr
	{
		private static void RegisterInstance(object instance) { }
	}
}

namespace DownloadQueueStore
{
	internal partial class PlaylistStore
	{
		private static void RegisterInstance(object instance) { }
	}
}
