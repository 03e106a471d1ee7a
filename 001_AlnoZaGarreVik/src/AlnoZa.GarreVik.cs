/*
 * Declares the .NET views of a COM component's types so managed code can call it and receive its
 * callbacks. The structs fix their field order and packing, and the enums fix their integer
 * values, because both sides read the same raw bytes and numbers. VideoPlaylistClass has no method
 * bodies: the runtime creates the COM object from the class GUID and forwards each extern call to
 * it, with strings passed as BSTRs as each MarshalAs says. Events raised through
 * _IVideoPlaylistEvents reach managed handlers through the two delegate types.
 */
using System.Runtime.InteropServices;

namespace AlnoZa.GarreVik {


    /// <summary>
    /// Pack=2 with three shorts gives a 6-byte struct with no padding; reordering or retyping a
    /// field changes the bytes the native side reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=2)]
    [Guid("0C6349BF-72DE-4BB0-8021-47E9F1AA7E48")]
    public struct TItemDate {
        public short nYear;
        
        public short nMonth;
        
        public short nDay;
    }
    
    
    /// <summary>
    /// The enum field is an int, so with Pack=4 both fields sit on 4-byte boundaries: nType at
    /// offset 0, nValue at offset 4, 8 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    [Guid("85418F6B-E27C-4658-A088-391EC4D94315")]
    public struct TPastTime {
        public TTypeOfTimeUnit nType;
        
        public uint nValue;
    }
    
    
    /// <summary>
    /// The numbers, not the names, are what cross the COM boundary, so existing values must not be
    /// renumbered.
    /// </summary>
    [Guid("B40A4EAC-FF35-4AB7-AE8C-0A175DDC13EB")]
    public enum TProxyType {
        
        PROXY_TYPE_UNKNOWN = 0,
        
        PROXY_TYPE_HTTP = 1,
        
        PROXY_TYPE_HTTPS = 2,
        
        PROXY_TYPE_SSL = 3,
        
        PROXY_TYPE_FTP = 4,
        
        PROXY_TYPE_GOPHER = 5,
        
        PROXY_TYPE_SOCKS4 = 6,
        
        PROXY_TYPE_SOCKS5 = 7,
    }
    
    
    [Guid("208232D0-2F6F-4A56-B66D-9E3914B4461D")]
    public enum TTypeOfTimeUnit {
        
        TYPE_OF_TIME_UNIT_UNKNOWN = 0,
        
        TYPE_OF_TIME_UNIT_YEAR = 1,
        
        TYPE_OF_TIME_UNIT_MONTH = 2,
        
        TYPE_OF_TIME_UNIT_WEEK = 3,
        
        TYPE_OF_TIME_UNIT_DAY = 4,
        
        TYPE_OF_TIME_UNIT_HOUR = 5,
    }
    
    
    /// <summary>
    /// Values are not contiguous: negatives from -4 to -1, small positives, and blocks from 256 to
    /// 263, from 515 to 522, and at 768, 784, 1024 and 8192.
    /// </summary>
    [Guid("AC4012A3-31A0-4877-B0EC-BAD66E22D319")]
    public enum URLType {
        
        YT_URL_TOO_MANY_VIDEOS = -4,
        
        YT_URL_UNKNOWN = -3,
        
        YT_URL_NOT_SUPPORTED = -2,
        
        YT_URL_ERROR = -1,
        
        YT_URL_VIDEO = 0,
        
        YT_URL_PLAYLIST = 1,
        
        YT_URL_RESPONSE = 2,
        
        /// <summary>
        /// As a 32-bit pattern this is 0xF0000000, with only the top four bits set, unlike every
        /// other member here.
        /// </summary>
        YT_URL_VIDEO_OR_PLAYLIST = -268435456,
        
        YT_URL_PERSONAL_PLAYLIST = 4,
        
        YT_URL_CHART = 5,
        
        YT_URL_TVSHOW = 6,
        
        YT_URL_EMBED_VIDEO = 50,
        
        YT_URL_STACK_PLIST = 100,
        
        YT_URL_USER = 256,
        
        YT_URL_USER_VIDEOS = 257,
        
        YT_URL_USER_PLAYLISTS = 258,
        
        YT_URL_USER_FAVORITES = 259,
        
        YT_URL_USER_GROUPS = 260,
        
        YT_URL_USER_FRIENDS = 261,
        
        YT_URL_USER_SUBSCRIBERS = 262,
        
        YT_URL_USER_SUBSCRIPTIONS = 263,
        
        YT_URL_ARTIST_PLAYLIST = 768,
        
        YT_URL_PRIVATE_PLAYLIST = 784,
        
        YT_URL_USER_CHANNEL = 1024,
        
        VIMEO_URL_VIDEO = 515,
        
        VIMEO_URL_PLAYLIST = 516,
        
        DAILYMOTION_URL_VIDEO = 517,
        
        DAILYMOTION_URL_PLAYLIST = 518,
        
        MEGAVIDEO_URL_VIDEO = 519,
        
        MEGAVIDEO_URL_PLAYLIST = 520,
        
        NICOVIDEO_URL_VIDEO = 521,
        
        GOOGLE_URL_VIDEO = 522,
        
        POSSIBLY_EMBEDDED_VIDEO = 8192,
    }
    
    
    /// <summary>
    /// ComImport makes new VideoPlaylistClass() create the COM object by this GUID.
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so callers use
    /// the listed interfaces.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("799FF7A5-2219-4894-B4DF-24FE88705222")]
    [ComSourceInterfaces("AlnoZa.GarreVik._IVideoPlaylistEvents\0\0")]
    public class VideoPlaylistClass : IVideoPlaylist, VideoPlaylist, _IVideoPlaylistEvents_Event {
        
        /// <summary>
        /// extern with no body is allowed only because of ComImport; the runtime routes the call to
        /// the COM object, and the DispId must match the number the component gives this member.
        /// </summary>
        [DispId(1)]
        public virtual extern void Open([In, MarshalAs(UnmanagedType.BStr)] string sUrl);
        
        [DispId(2)]
        public virtual extern uint OpenEx([In, MarshalAs(UnmanagedType.BStr)] string bstrUrl);
        
        [DispId(3)]
        public virtual extern void Close();
        
        [DispId(4)]
        public virtual extern void WaitForOpenComplete();
        
        /// <summary>
        /// Port is a signed 32-bit int here, not a ushort, so range checks, if any, happen on the
        /// native side.
        /// </summary>
        [DispId(5)]
        public virtual extern void SetProxy(
                    [In, MarshalAs(UnmanagedType.BStr)] string Server, 
                    [In] int Port, 
                    [In, MarshalAs(UnmanagedType.BStr)] string Login, 
                    [In, MarshalAs(UnmanagedType.BStr)] string Password);
        
        [DispId(6)]
        public virtual extern void SetProxyEx(
                    [In, MarshalAs(UnmanagedType.BStr)] string Server, 
                    [In] int Port, 
                    [In, MarshalAs(UnmanagedType.BStr)] string Login, 
                    [In, MarshalAs(UnmanagedType.BStr)] string Password, 
                    [In] TProxyType nProxyType);
        
        [DispId(60)]
        public virtual extern TInternalErrorCode ToInternalErrorCode([In] uint nErrorCode);
        
        [DispId(220)]
        public virtual extern void SetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        [DispId(221)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProperty([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        [DispId(320)]
        public virtual extern uint GetLastErrorCode();
        
        [DispId(321)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMessage();
        
        /// <summary>
        /// Each per-item accessor takes a zero-or-more index as uint, so a negative index cannot be
        /// passed from C#.
        /// </summary>
        [DispId(420)]
        public virtual extern void SetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        [DispId(421)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetPropertyForPlaylistItem([In] uint nPlaylistItemIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        
        [DispId(520)]
        public virtual extern uint GetLastErrorCodeForPlaylistItem([In] uint nPlaylistItemIndex);
        
        [DispId(521)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLastErrorMessageForPlaylistItem([In] uint nPlaylistItemIndex);
    }
    
    [Guid("92799616-0253-4652-9108-DFB74E3D6311")]
    public enum WebMediaFormatType {
        
        MEDIA_FORMAT_TYPE_UNKNOWN = 0,
        
        MEDIA_FORMAT_TYPE_MP4 = 1,
        
        MEDIA_FORMAT_TYPE_FLV = 2,
        
        MEDIA_FORMAT_TYPE_3GP = 3,
        
        MEDIA_FORMAT_TYPE_WEBM = 4,
    }
    
    /// <summary>
    /// With InterfaceIsIDispatch, the component calls these handlers through IDispatch::Invoke by
    /// DispId, so 1 and 2 must stay paired with Progress and Complete.
    /// </summary>
    [ComImport()]
    [Guid("6C941808-12ED-4FC5-9147-16D21D265BD1")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IVideoPlaylistEvents {
        
        [DispId(1)]
        void Progress([In] int Value);
        
        [DispId(2)]
        void Complete();
    }
    
    /// <summary>
    /// ComVisible(false) keeps these delegates out of anything exported to COM; they exist only for
    /// managed event subscribers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVideoPlaylistEvents_ProgressEventHandler([In] int Value);
    
    [ComVisible(false)]
    public delegate void _IVideoPlaylistEvents_CompleteEventHandler();
}
