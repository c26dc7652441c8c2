/// <summary>
/// String keys for update-stage notifications, including download progress and download errors.
/// </summary>
public class NotiConst
{
	public const string UPDATE_MESSAGE=  "UpdateMessage";
	public const string UPDATE_EXTRACT = "UpdateExtract";
	public const string UPDATE_DOWNLOAD = "UpdateDownload";
	public const string UPDATE_PROGRESS = "UpdateProgress";
	public const string UPDATE_DOWNLOAD_ERROR = "UpdateDownloadError";
}
