// Constants the code passes as int (to LanguageManager.getText, ButtonScriptQuad.buttonType and
// CloudPlatform.SetCloudSaveConflictFileProgress), so they are int constants and not enums.

/// <summary>
/// Sentence numbers of the permission pop-ups' texts.
/// </summary>
public static class WordsIdsEnum {

	public const int OK = 0;
	public const int CANCEL = 1;
	public const int PERMISSION_POPUP_CAM = 2;
	public const int PERMISSION_POPUP_PHONE = 3;
}

/// <summary>
/// Layouts of a drop-down button.
/// </summary>
public static class ButtonType {

	public const int No = 0;
	public const int ButtonLayout1 = 1;
}

/// <summary>
/// Which copy wins a cloud save conflict.
/// </summary>
public static class CloudSaveConfictResolution {

	public const int LocalFile = 0;
	public const int RemoteFile = 1;
}
