namespace FreeAllDownload
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;
    using AlnoZa.Utils;

    /**
    * Класс предназначен для парсинга плейлиста
    */
    public class PlaylistParser
    {
        /**
        * Структура для хранения информации о задании на парсинг плейлиста
        */
        private class PlaylistTask
        {
            public uint ID;                            // Идентификатор задания
            public string PlaylistUrl;                 // URL плейлиста
            public int OriginalUrlType;                // Тип исходного URL'а
            public int SubType;                        // Подтип
            public PlaylistTask(uint nID, string sSourceURL, int nOriginalURLType, int nSubType)
            {
                ID = nID;
                PlaylistUrl = sSourceURL;
                OriginalUrlType = nOriginalURLType;
                SubType = nSubType;
            }
        };

        /// <summary>
        /// 84 * 1000 * 1000 = 84,000,000 characters for the playlist buffer, passed as its length
        /// to parsePlaylist. The link buffer length must match what dlhpr.dll expects.
        /// </summary>
        private const uint PLAYLIST_BUFFER_LEN = 84 * 1000 * 1000;        // 84 миллиона, огромный но работает для больших плейлистов
        private const uint PLAYLINKS_BUFFER_LEN = 5 * 1000;               // Размер буфера для приема ссылок на сайты, согласованный с dlhpr.dll, в сим/ANSI


        // Callback-функция, вызываемая по окончании парсинга плейлиста
        public delegate void OnCompletedEventHandler(uint taskID, int nErrCode, string sInfo, string sPlaylistUrls);
        public OnCompletedEventHandler completedEventHandler;

        private ILogWriter m_log = null;          // Модуль логгирования
        private Thread m_workingThread = null;    // Рабочий поток

        private static uint s_playlistBufferLen;         // Размер буффера для приема плейлиста
        private StringBuilder m_playlist;                 // Буффер для приема плейлиста

        private static uint s_playlinksBufferLen;         // Размер буффера для приема результатов парсинга
        private StringBuilder m_playlinks;                // Буфер для результатов парсинга

        private List<PlaylistTask> m_queue = null;        // Очередь заданий
        private object m_synchObject = new object();      // Объект для синхронизации доступа к очереди
        private PlaylistTask m_currentTask = null;        // Текущая задача

        private bool m_isStoppedByUser = false;           // Останавливать парсинг сразу


        /**
        * Конструктор
        */
        public PlaylistParser(ILogWriter log = null)
        {
            m_queue = new List<PlaylistTask>();
            // The static constructor has already run at this point, so both lengths hold the
            // constants and not zero.
            m_playlist = new StringBuilder((int)s_playlistBufferLen);
            m_playlinks = new StringBuilder((int)s_playlinksBufferLen);

            if ( log != null )
                SetLogger(log);
        }

        /**
        * Статический конструктор
        */
        static PlaylistParser()
        {
            s_playlistBufferLen = PLAYLIST_BUFFER_LEN;
            s_playlinksBufferLen = PLAYLINKS_BUFFER_LEN;
        }

        /**
        * Установка модуля логгирования
        */
        public void SetLogger(ILogWriter log)
        {
            m_log = log;
        }

        /**
        * Добавление задания
        * taskId              - Идентификатор задания
        * sUrl                - URL плейлиста
        * nOriginalUrlType    - Тип исходного URL'а
        * nSubType            - Подтип
        */
        public void AddTask(uint taskId, string sUrl, int nOriginalUrlType, int nSubType)
        {
            lock ( m_synchObject )
            {
                m_queue.Add(new PlaylistTask(taskId, sUrl, nOriginalUrlType, nSubType));
                // Start is called inside the lock, so a RemoveTask or RemoveAllTasks call cannot
                // run between the add and the start.
                Start();
            }
        }

        /**
        * Удаление задания
        */
        public void RemoveTask(uint taskId)
        {
            lock ( m_synchObject )
            {
                // A task that is already running is no longer in the queue. It can only be
                // cancelled through the native helper, keyed by its URL.
                if ( m_currentTask != null && m_currentTask.ID == taskId )
                {
                    AlnoZa.Utils.dlhpr.stopParsingPlaylist(m_currentTask.PlaylistUrl);
                    m_currentTask = null;
                }

                // For an unknown ID the lookup returns null, and removing null from the queue
                // leaves it unchanged.
                m_queue.Remove(GetTaskById(taskId));

                // This restarts the worker if it has exited while tasks remain. If the thread is
                // still alive, Start returns without doing anything.
                if ( m_queue.Count > 0 )
                    Start();
            }
        }

        /**
        * Удаление всех заданий
        */
        public void RemoveAllTasks()
        {
            lock ( m_synchObject )
            {
                Stop();
                if ( m_currentTask != null )
                {
                    m_queue.Clear();    // Чтобы не запустилось в Start()
                    m_currentTask = null;
                }
                else
                {
                    m_queue.Clear();
                }
            }
        }


        /**
        * Старт рабочего потока
        */
        public bool Start()
        {
            // Если поток еще работает, то не запускаем новый
            if ( m_workingThread != null )
            {
                // Only one worker thread runs at a time. Calling Start while it is alive does
                // nothing and returns false.
                if ( m_workingThread.IsAlive == true )
                    return false;
            }

            // The buffers are built anew on every thread start because ThreadProcess sets them to
            // null when the queue runs out.
            m_playlist = new StringBuilder((int)s_playlistBufferLen);
            m_playlinks = new StringBuilder((int)s_playlinksBufferLen);
            m_workingThread = new Thread(ThreadProcess);
            m_workingThread.Start();

            return true;
        }


        /**
        * Остановка рабочего потока сразу
        */
        public bool StopImmediatly()
        {
            // Установка переменной потока
            Stop();

            if ( m_workingThread == null )
                return true;

            if ( m_workingThread.IsAlive )
            {
                // Прерываем парсинг запущенный в рабочем потоке
                m_workingThread.Abort();
            }

            return true;
        }


        /*********************************************************************
        * Приватные методы
        ********************************************************************/


        /**
        * Останавливает парсинг очереди
        */
        public bool Stop()
        {
            // The queue is kept here. The remaining tasks are dropped only when the worker
            // dequeues the next one and sees the flag.
            m_isStoppedByUser = true;                // Останавливать парсинг сразу
            if ( m_currentTask != null )
                AlnoZa.Utils.dlhpr.stopParsingPlaylist(m_currentTask.PlaylistUrl);

            return true;
        }


        /**
        * Рабочая функция потока
        */
        private void ThreadProcess()
        {
            int errCode;
            if ( m_log != null )
                m_log.Debug("PlaylistParser.ThreadProcess - playlist found");

            // The flag is cleared at the start of each run. A Stop call made while no thread is
            // running therefore does not block the next run.
            m_isStoppedByUser = false;
            // Tasks added while the thread runs are picked up by this loop, so AddTask does not
            // need a second thread.
            while ( m_queue.Count > 0 )
            {
                // Выбираем следующее задание из очереди
                // The task is also kept here, as RemoveTask may clear m_currentTask during the parse.
                PlaylistTask task = m_currentTask = GetNextTask();

                // GetNextTask has already taken this task off the queue. After a stop it is
                // dropped without a completion callback; a queue emptied meanwhile ends the loop.
                if ( m_isStoppedByUser || task == null )         // Если остановка пользователем, то не возвращаем результат наверх
                    break;

                m_playlist.Length = 0;
                m_playlinks.Length = 0;

                // The native helper fills both builders up to the given lengths. Both builders
                // must have been created with at least these capacities, which Start does right
                // before each thread run.
                errCode = AlnoZa.Utils.dlhpr.parsePlaylist(task.PlaylistUrl, task.OriginalUrlType, task.SubType, m_playlinks, s_playlinksBufferLen, m_playlist, s_playlistBufferLen);

                // The native job is removed after every parse, whatever the error code.
                AlnoZa.Utils.dlhpr.dlhpr_removeJob(task.ID);

                if ( completedEventHandler != null )
                    completedEventHandler(task.ID, errCode, AlnoZa.Utils.Functions.Utf8ToUnicode(m_playlinks.ToString()).ToString(), AlnoZa.Utils.Functions.Utf8ToUnicode(m_playlist.ToString()));
            }

            // Освобождаем буферы
            m_playlist.Length = 0;
            m_playlinks.Length = 0;
            // Capacity is cut to 1 before the builders are dropped, so the large buffer is
            // released and then reclaimed by GC.Collect.
            m_playlist.Capacity = 1;
            m_playlinks.Capacity = 1;
            m_playlist = null;
            m_playlinks = null;
            GC.Collect();

            if ( m_log != null )
                m_log.Debug("PlaylistParser.ThreadProcess - end");

            // This thread is done: the next Start makes a new one. A task added after the loop
            // ended found this thread still alive, so Start did nothing; a new thread takes it.
            lock ( m_synchObject )
            {
                m_workingThread = null;
                if ( m_queue.Count > 0 && !m_isStoppedByUser )
                    Start();
            }
        }


        /**
        * Получает следующее задание
        */
        private PlaylistTask GetNextTask()
        {
            PlaylistTask result = null;
            lock ( m_synchObject )
            {
                if ( m_queue.Count > 0 )
                {
                    // Tasks are taken in the order they were added. Null is returned when another
                    // thread emptied the queue after the Count check.
                    result = m_queue[0];
                    m_queue.Remove(result);
                }
            }
            return result;
        }


        /**
        * Получить задание по Id
        */
        private PlaylistTask GetTaskById(uint id)
        {
            foreach ( PlaylistTask task in m_queue )
            {
                if ( task.ID == id )
                    return task;
            }
            return null;
        }
    }
}
