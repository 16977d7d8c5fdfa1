/*
 * Error codes, counted implicitly from 0 except for one explicit value.
 */
namespace ChartboostSDK
{
	public enum CBImpressionError 
	{
                Internal, 
                InternetUnavailable,
                TooManyConnections,
                WrongOrientation,
                FirstSessionInterstitialsDisabled,
                NetworkFailure,
                NoAdFound,
                /// <summary>
                /// Set to 8, so 7 is skipped: NoAdFound above is 6, and the members below continue
                /// from 9 up to 18.
                /// </summary>
                ImpressionAlreadyVisible = 8,
                NoHostActivity,
                UserCancellation,
                InvalidLocation,
                VideoUnAvailable,
                VideoIdMissing,
                ErrorPlayingVideo,
                InvalidResponse,
                AssetsDownloadFailure,
                ErrorCreatingView,
                ErrorDisplayingView
	}
}
