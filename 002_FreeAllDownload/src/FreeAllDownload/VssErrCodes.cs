/*
 * Defines numeric error codes grouped into ranges and converts codes reported by other components
 * into this set. The static constructor fixes the range boundaries (HTTP from 100, internal from
 * 1000, WinInet from 12000), and ComponentErrorToInternalError compares incoming codes against
 * them. A code passes through unchanged when it falls in 103000 to 105000, in the HTTP range, or
 * at or above the WinInet boundary. Below that boundary, only codes listed in the switch keep
 * their value.
 */
using AlnoZa.Utils;

namespace FreeAllDownload
{
    /// <summary>
    /// These error codes are generated and used by Video Sources Service
    /// </summary>
    public abstract class VssErrCodes
    {
        public const uint Success = 0;
        public const uint UnknownError = 1;
        //HTTP codes
        public const uint ERROR_HTTP_BAD_REQUEST = 400;
        public const uint ERROR_HTTP_NOT_FOUND = 404;

        //Source resolving codes
        public const uint GetVideoInfoFailed = 1000;
        public const uint MustBeLoggedInToGetVideo = 1001;
        public const uint VideoIsUnavailable = 1002;
        public const uint VideoIsPaid = 1003;
        public const uint UnsupportedUrl = 1005;
        public const uint NotAvailableInYourCountry = 1006;
        public const uint VideoRemovedByUser = 1007;
        public const uint VideoIsPrivate = 1008;
        public const uint VideoNoLongerAvailable = 1009;

        //Video has restricted access
        public const uint AgeRestrictedContent = 3000;
        public const uint EnterVerificationCode = 3001;

        //Plugin specific codes
        public const uint ProtocolNotSupported = 4000;
        public const uint RtmpNotSupported = 4001;
        public const uint AdobePluginMissed = 4002;
        public const uint SignatureNotFound = 4003;

        /// <summary>
        /// Declared as int, not uint; its value 825 lies in the 100 to 999 HTTP range, so the
        /// converter passes it through unchanged.
        /// </summary>
        public const int ProbablyMustBeLoggedInToGetRtmpVideo = 825;

        //WinInet error codes
        public const uint ERROR_INTERNET_TIMEOUT = 12002;
        public const uint ERROR_INTERNET_LOGIN_FAILURE = 12015;
        public const uint ERROR_INTERNET_CONNECTION_ABORTED = 12030;

        /// <summary>
        /// These are public and writable, so assigning them after the static constructor changes
        /// how ComponentErrorToInternalError classifies codes.
        /// </summary>
        public static uint HttpErrorCodeBase;
        public static uint DvsErrorCodeBase;
        public static uint WinInetErrorCodeBase;

        /// <summary>
        /// Converts error codes reported by other components to error code used throughout Dvs
        /// </summary>
        public static uint ComponentErrorToInternalError(uint errorCode)
        {
            // Checked first, so this band passes through regardless of the later range tests.
            if (errorCode >= 103000 && errorCode <= 105000)
            {
                return (errorCode);
            }

            // With the default bases this covers 100 to 999, so 404 returns 404.
            if (errorCode >= HttpErrorCodeBase && errorCode < DvsErrorCodeBase)
            {
                return (errorCode);
            }

            // Codes from 1000 up to 11999 reach the switch, and unlisted ones collapse to
            // UnknownError, so 1005 and 4002 both return 1.
            if (errorCode < WinInetErrorCodeBase)
            {
                switch (errorCode)
                {
                    case Success:
                        return (Success);
                    case UnknownError:
                        return (UnknownError);
                    case GetVideoInfoFailed:
                    case MustBeLoggedInToGetVideo:
                    case VideoIsUnavailable:
                    case VideoIsPaid:
                    case NotAvailableInYourCountry:
                    case VideoRemovedByUser:
                    case VideoIsPrivate:
                    case VideoNoLongerAvailable:
                        return (errorCode);
                    //3000 range                    
                    case AgeRestrictedContent:
                        return (AgeRestrictedContent);
                    case EnterVerificationCode:
                        return (EnterVerificationCode);
                    //4000 range                    
                    case ProtocolNotSupported:
                    case RtmpNotSupported:
                        return (errorCode);
                    default:
                        return (UnknownError);
                }
            }

            // Everything from 12000 up that lies outside the first band, such as 12002, is
            // returned as is.
            return (errorCode);
        }

        /// <summary>
        /// Protected, so the abstract class can only be constructed through a derived type.
        /// </summary>
        protected VssErrCodes()
        {
        }

        /// <summary>
        /// Runs once before the first use of a static field or method and sets the bases that the
        /// converter's range tests depend on.
        /// </summary>
        static VssErrCodes()
        {
            HttpErrorCodeBase = 100;
            DvsErrorCodeBase = GetVideoInfoFailed;
            WinInetErrorCodeBase = 12000;
        }
    }
}
