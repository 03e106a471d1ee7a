using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AlnoZa.Presets;
using AlnoZa.Utils;

namespace AlnoZa.VideoUtils
{
    /// <summary>
    /// Converts downloaded files with the selected preset. Tasks wait in a queue and are handed,
    /// one at a time, to ffmpeg on a worker thread; every event is raised on that thread.
    /// </summary>
    public class MediaConverter
    {
        /// <summary>Progress of a conversion in percent.</summary>
        public delegate void OnProgressEventHandler(ulong conversionId, double percent);

        /// <summary>A conversion has finished and its file is in place.</summary>
        public delegate void OnCompletedEventHandler(ulong conversionId);

        /// <summary>A conversion has failed with one of the Err* codes.</summary>
        public delegate void OnErrorEventHandler(ulong conversionId, int errorCode);

        /// <summary>The component whose error codes GetErrorDescription explains.</summary>
        public enum GetErrorDescriptionType
        {
            Converter
        }

        /// <summary>The file to convert is missing.</summary>
        public const int ErrSourceNotFound = 103001;

        /// <summary>ffmpeg is not installed (not found on the PATH).</summary>
        public const int ErrConverterNotFound = 103002;

        /// <summary>ffmpeg ended with an error.</summary>
        public const int ErrConversionFailed = 103003;

        /// <summary>The converted file could not be put in place.</summary>
        public const int ErrOutputNotWritten = 103004;

        public OnProgressEventHandler progressEventHandler;
        public OnCompletedEventHandler completedEventHandler;
        public OnErrorEventHandler errorEventHandler;

        /// <summary>Raised when a task starts, with its conversion id and the task's user data.</summary>
        public Action<ulong, object> conversionStartEventHandler;

        /// <summary>Raised with the user data and the new name when the output name has to change.</summary>
        public Action<object, string> outputNameChanged;

        /// <summary>An existing file of the output name is replaced; otherwise the new file gets an index.</summary>
        public bool overrideExistingFiles;

        /// <summary>ffmpeg's priority: 0 below normal, 1 normal, 2 above normal.</summary>
        public static int convPriority = 1;

        /// <summary>1 lets ffmpeg decode on a GPU when it finds one (none is found here); 0 decodes in software.</summary>
        public static int acceleratorActivated;

        private static readonly Regex durationRegex = new Regex(@"Duration: (\d+):(\d\d):(\d\d(?:\.\d+)?)");
        private static readonly Regex timeRegex = new Regex(@"time=(\d+):(\d\d):(\d\d(?:\.\d+)?)");

        private static int audioFormat, audioBitrate, audioSampleRate, audioChannels;
        private static string videoCodec, container;
        private static int videoFrameRate, videoBitrate, videoWidth, videoHeight;
        private static bool keepAspectRatio;
        private static long lastId;

        private readonly ILogWriter log;
        private readonly List<ConversionTask> tasks = new List<ConversionTask>();
        private ConversionTask current;
        private Thread worker;

        private class ConversionTask
        {
            public ulong Id;
            public string Source, Output;
            public object UserData;
            public bool CopyAudio;
            public volatile bool Cancelled;
            public Process Process;
        }

        public MediaConverter(ILogWriter log)
        {
            this.log = log;
        }

        /// <summary>
        /// Sets the audio of the preset used by later conversions: one of the Preset.AudioFormat*
        /// values (the original audio, -2, is asked for by addTask), bitrate in kbit/s, sample
        /// rate in Hz and channels; zeros keep the encoder's or the source's value.
        /// </summary>
        public static void setAudioPreset(int format, int bitrate, int sampleRate, int channels)
        {
            audioFormat = format;
            audioBitrate = bitrate;
            audioSampleRate = sampleRate;
            audioChannels = channels;
        }

        /// <summary>
        /// Sets the video of the preset used by later conversions: ffmpeg's encoder name ("copy"
        /// keeps the source's video, empty drops the video) and output format name, frames per
        /// second, bitrate in kbit/s and frame size (0 keeps the source's value). With keepAspect
        /// the picture is fitted into the size without stretching.
        /// </summary>
        public static void setVideoPreset(string codec, string containerName, int frameRate, int bitrate, int width, int height, bool keepAspect)
        {
            videoCodec = codec;
            container = containerName;
            videoFrameRate = frameRate;
            videoBitrate = bitrate;
            videoWidth = width;
            videoHeight = height;
            keepAspectRatio = keepAspect;
        }

        /// <summary>True when no task is waiting or running.</summary>
        public bool isFinished
        {
            get
            {
                lock (tasks)
                {
                    return tasks.Count == 0 && current == null;
                }
            }
        }

        /// <summary>True when tasks wait to be started.</summary>
        public bool isQueuedTasks()
        {
            lock (tasks)
            {
                return tasks.Count > 0;
            }
        }

        /// <summary>
        /// Queues the conversion of source into output. With copyAudio the source's audio is
        /// taken as it is (without video, the extension then follows its codec); with startNow
        /// the queue starts.
        /// </summary>
        public void addTask(string source, string output, object userData, bool copyAudio, bool startNow)
        {
            lock (tasks)
            {
                tasks.Add(new ConversionTask { Id = (ulong)Interlocked.Increment(ref lastId), Source = source, Output = output, UserData = userData, CopyAudio = copyAudio });
            }
            if (startNow)
                start();
        }

        /// <summary>Starts working through the queue unless it is running already.</summary>
        public void start()
        {
            lock (tasks)
            {
                if (worker != null || tasks.Count == 0)
                    return;
                worker = new Thread(Run) { IsBackground = true, Name = "MediaConverter" };
                worker.Start();
            }
        }

        /// <summary>Drops the tasks of this user data and stops its running conversion; no event follows.</summary>
        public void removeTask(object userData)
        {
            lock (tasks)
            {
                tasks.RemoveAll(t => t.UserData == userData);
                if (current != null && current.UserData == userData)
                    Cancel(current);
            }
        }

        /// <summary>removeTask for each user data.</summary>
        public void removeTasks(IList<object> userData)
        {
            foreach (object o in userData)
                removeTask(o);
        }

        /// <summary>Empties the queue and stops the running conversion.</summary>
        public void removeAllTasks()
        {
            lock (tasks)
            {
                tasks.Clear();
                if (current != null)
                    Cancel(current);
            }
        }

        /// <summary>The text of an error code of the errorEventHandler.</summary>
        public static string GetErrorDescription(GetErrorDescriptionType type, uint code)
        {
            switch (code)
            {
                case ErrSourceNotFound: return "The downloaded file to convert was not found.";
                case ErrConverterNotFound: return "The converter (ffmpeg) is not installed.";
                case ErrConversionFailed: return "The converter (ffmpeg) could not convert the file.";
                case ErrOutputNotWritten: return "The converted file could not be saved.";
                default: return "Conversion error " + code + ".";
            }
        }

        /// <summary>
        /// The streams of a media file as ffprobe lists them, one "codec,type,attached_pic" line
        /// each (e.g. "h264,video,0"); none when the file is no media file.
        /// </summary>
        internal static string[] ProbeStreams(string file)
        {
            string output = RunTool("ffprobe", "-v error -show_entries stream=codec_name,codec_type:stream_disposition=attached_pic -of csv=p=0 " + Quote(file));
            return output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Runs ffmpeg or ffprobe to its end and returns what it wrote to its output.</summary>
        internal static string RunTool(string tool, string arguments)
        {
            ProcessStartInfo psi = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        internal static string Quote(string path)
        {
            return "\"" + path + "\"";
        }

        private void Run()
        {
            while (true)
            {
                ConversionTask task;
                lock (tasks)
                {
                    if (tasks.Count == 0)
                    {
                        worker = null;
                        return;
                    }
                    task = current = tasks[0];
                    tasks.RemoveAt(0);
                }

                int error;
                try
                {
                    error = Convert(task);
                }
                catch (Win32Exception ex)
                {
                    LogDebug("ffmpeg can't be started: " + ex.Message);
                    error = ErrConverterNotFound;
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    LogDebug("Converted file not saved: " + ex.Message);
                    error = ErrOutputNotWritten;
                }

                lock (tasks)
                {
                    current = null;
                    if (task.Cancelled)
                        continue;
                }
                if (error == 0)
                    completedEventHandler?.Invoke(task.Id);
                else
                    errorEventHandler?.Invoke(task.Id, error);
            }
        }

        /// <summary>Converts one task; 0 or an error code.</summary>
        private int Convert(ConversionTask task)
        {
            conversionStartEventHandler?.Invoke(task.Id, task.UserData);
            if (!File.Exists(task.Source))
                return ErrSourceNotFound;

            string output = task.Output;
            if (task.CopyAudio && string.IsNullOrEmpty(videoCodec))
                output = Path.ChangeExtension(output, AudioExtension(task.Source));
            // The source itself is never overwritten.
            if ((!overrideExistingFiles && File.Exists(output)) || string.Equals(Path.GetFullPath(output), Path.GetFullPath(task.Source), StringComparison.OrdinalIgnoreCase))
                output = FileUtils.AppendIndexToFileName(output);
            if (output != task.Output)
                outputNameChanged?.Invoke(task.UserData, output);

            // ffmpeg writes a temporary file, so the output name only ever holds a whole file.
            string folder = Path.GetDirectoryName(Path.GetFullPath(output));
            Directory.CreateDirectory(folder);
            string temp = Path.Combine(folder, Path.GetFileNameWithoutExtension(output) + ".converting" + Path.GetExtension(output));

            int exitCode = RunFfmpeg(task, BuildArguments(task, temp));
            if (task.Cancelled || exitCode != 0)
            {
                File.Delete(temp);
                return ErrConversionFailed;
            }
            // A file that took the name while ffmpeg ran (another item's download) is kept.
            if (!overrideExistingFiles && File.Exists(output))
            {
                output = FileUtils.AppendIndexToFileName(output);
                outputNameChanged?.Invoke(task.UserData, output);
            }
            File.Delete(output);
            File.Move(temp, output);
            return 0;
        }

        private static string BuildArguments(ConversionTask task, string temp)
        {
            StringBuilder a = new StringBuilder("-hide_banner -nostdin -y");
            if (acceleratorActivated != 0)
                a.Append(" -hwaccel auto");
            a.Append(" -i ").Append(Quote(task.Source));

            bool noVideo = string.IsNullOrEmpty(videoCodec);
            if (noVideo)
                a.Append(" -vn");
            else
                a.Append(" -c:v ").Append(videoCodec);
            if (!noVideo && videoCodec != "copy")
            {
                if (videoBitrate > 0)
                    a.Append(" -b:v ").Append(videoBitrate).Append('k');
                if (videoFrameRate > 0)
                    a.Append(" -r ").Append(videoFrameRate);
                if (videoWidth > 0 || videoHeight > 0)
                    a.Append(" -vf ").Append(ScaleFilter());
            }

            if (task.CopyAudio)
            {
                a.Append(" -c:a copy");
            }
            else
            {
                if (audioFormat == Preset.AudioFormatMp3)
                    a.Append(" -c:a libmp3lame");
                else if (audioFormat == Preset.AudioFormatAac)
                    a.Append(" -c:a aac");
                if (audioBitrate > 0)
                    a.Append(" -b:a ").Append(audioBitrate).Append('k');
                if (audioSampleRate > 0)
                    a.Append(" -ar ").Append(audioSampleRate);
                if (audioChannels > 0)
                    a.Append(" -ac ").Append(audioChannels);
            }
            // Audio kept as it is without video goes into the format of its own extension.
            if (!string.IsNullOrEmpty(container) && !(task.CopyAudio && noVideo))
                a.Append(" -f ").Append(container);
            return a.Append(' ').Append(Quote(temp)).ToString();
        }

        /// <summary>The scale filter for the preset's size; sizes stay even, as encoders need.</summary>
        private static string ScaleFilter()
        {
            if (videoWidth <= 0)
                return "scale=-2:" + videoHeight;
            if (videoHeight <= 0)
                return "scale=" + videoWidth + ":-2";
            if (!keepAspectRatio)
                return "scale=" + videoWidth + ":" + videoHeight;
            return "scale=" + videoWidth + ":" + videoHeight + ":force_original_aspect_ratio=decrease,scale=trunc(iw/2)*2:trunc(ih/2)*2";
        }

        /// <summary>The extension that holds the source's audio codec unchanged.</summary>
        private static string AudioExtension(string source)
        {
            foreach (string stream in ProbeStreams(source))
            {
                string[] fields = stream.Split(',');
                if (fields.Length < 2 || fields[1] != "audio")
                    continue;
                switch (fields[0])
                {
                    case "aac": return ".m4a";
                    case "mp3": return ".mp3";
                    case "opus": return ".opus";
                    case "vorbis": return ".ogg";
                    case "flac": return ".flac";
                    default: return ".mka";
                }
            }
            return ".mka";
        }

        /// <summary>Runs ffmpeg, reports progress from its "time=" against the "Duration:" it prints, returns its exit code.</summary>
        private int RunFfmpeg(ConversionTask task, string arguments)
        {
            LogDebug("ffmpeg " + arguments);
            ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = true
            };
            using (Process p = Process.Start(psi))
            {
                lock (tasks)
                {
                    task.Process = p;
                    if (task.Cancelled)
                        Kill(p);
                }
                SetPriority(p);

                double duration = 0;
                int lastPercent = 0;
                Queue<string> lastLines = new Queue<string>();
                string line;
                while ((line = p.StandardError.ReadLine()) != null)
                {
                    lastLines.Enqueue(line);
                    if (lastLines.Count > 5)
                        lastLines.Dequeue();

                    Match m = durationRegex.Match(line);
                    if (duration == 0 && m.Success)
                        duration = Seconds(m);
                    m = timeRegex.Match(line);
                    if (duration > 0 && m.Success)
                    {
                        int percent = (int)Math.Min(100, Seconds(m) * 100 / duration);
                        if (percent > lastPercent && !task.Cancelled)
                        {
                            lastPercent = percent;
                            progressEventHandler?.Invoke(task.Id, percent);
                        }
                    }
                }
                p.WaitForExit();
                lock (tasks)
                {
                    task.Process = null;
                }
                if (p.ExitCode != 0 && !task.Cancelled && log != null)
                    log.Error("ffmpeg failed with code " + p.ExitCode + ": " + string.Join(" | ", lastLines));
                return p.ExitCode;
            }
        }

        private static double Seconds(Match m)
        {
            return int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
        }

        private static void SetPriority(Process p)
        {
            ProcessPriorityClass[] classes = { ProcessPriorityClass.BelowNormal, ProcessPriorityClass.Normal, ProcessPriorityClass.AboveNormal };
            try
            {
                p.PriorityClass = classes[Math.Max(0, Math.Min(classes.Length - 1, convPriority))];
            }
            catch (Exception)
            {
                // A raised priority may need rights the user lacks (or ffmpeg is already done); it runs at normal priority then.
            }
        }

        private void Cancel(ConversionTask task)
        {
            task.Cancelled = true;
            if (task.Process != null)
                Kill(task.Process);
        }

        private static void Kill(Process p)
        {
            try
            {
                p.Kill();
            }
            catch (InvalidOperationException)
            {
                // ffmpeg has ended already.
            }
        }

        private void LogDebug(string text)
        {
            if (log != null)
                log.Debug(text);
        }
    }
}
