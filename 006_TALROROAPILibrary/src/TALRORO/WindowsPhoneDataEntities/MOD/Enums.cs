/*
 * Enums for data source location, sync operation codes and permission levels. In PermissionLevel,
 * greater numbers stand for broader access. In SyncStatus, paired source and destination codes
 * share a hundred.
 */
namespace TALRORO.WindowsPhoneDataEntities.MOD
{
	public enum DataSourceType
	{
		Cloud, Local
	};

	public enum SyncStatus
	{
		PUT=100,
		PUT_OVERWRITE=101,
		DELETED=200,
		COPY_SRC=300,
		COPY_DST=301,
		MOVE_SRC=400,
		MOVE_DST=401,
		MKCOL=500,
		UNLOCK=600,
		UPDATE=700
	}

	public enum PermissionLevel
	{
		NoPermission=0,
		ThumbnailView=10,
		LargeViewOnly=20,
		OriginalViewOnly=30,
		ViewCommentAndRate=40,
		CommentAndRate=50,
		UploadAndAdd=60,
		UploadAndEdit=65,
		FullAccess=70
	};
}
