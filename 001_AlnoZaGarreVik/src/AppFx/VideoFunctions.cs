using System;
using System.Collections.Generic;
using System.Reflection;
using AlnoZa.VideoUtils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Helpers for finished media files.
    /// </summary>
    public static class VideoFunctions
    {
        /// <summary>
        /// True when the file holds a video stream; a cover picture in an audio file is no video.
        /// </summary>
        public static bool containsVideoStream(string fileName)
        {
            foreach (string stream in MediaConverter.ProbeStreams(fileName))
            {
                if (stream.EndsWith(",video,0"))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates an iTunes playlist of that name holding the files, through iTunes' automation
        /// object (only where iTunesHelper.IsITtunesInstalled).
        /// </summary>
        public static void CreateITunesPlaylist(IList<string> fileNames, string playlistName)
        {
            object iTunes = Activator.CreateInstance(Type.GetTypeFromProgID("iTunes.Application", true));
            object playlist = Call(iTunes, "CreatePlaylist", playlistName);
            foreach (string fileName in fileNames)
                Call(playlist, "AddFile", fileName);
        }

        private static object Call(object target, string method, string argument)
        {
            return target.GetType().InvokeMember(method, BindingFlags.InvokeMethod, null, target, new object[] { argument });
        }
    }
}
