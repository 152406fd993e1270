/*
 * Fills the three text meshes of the camera permission popup on Awake, taking strings from
 * LanguageManager when one exists and otherwise from built-in translations chosen by the device
 * language.
 */
using UnityEngine;

public class PermissionPopUpCamText : MonoBehaviour 
{
    public TextMesh text;
    public TextMesh ok;
    public TextMesh cancel;

    // Use this for initialization
    void Awake()
    {
		// Read once into a local so the check and the three lookups use the same instance.
		LanguageManager lm = LanguageManager.Instance;

		// When the manager is absent, the built-in table below supplies the text instead, keyed on
		// the device language.
		if (lm)
		{
			// The message key is the only one specific to this popup; OK and CANCEL are shared
			// keys.
			text.text = lm.getText (WordsIdsEnum.PERMISSION_POPUP_CAM);
			ok.text = lm.getText (WordsIdsEnum.OK);
			cancel.text = lm.getText (WordsIdsEnum.CANCEL);
		}
		else {
	        SystemLanguage lang = Application.systemLanguage;
	        // Each case sets all three meshes, so no label keeps its editor text; languages
	        // without a case fall to the English default.
	        switch (lang)
	        {
	            case SystemLanguage.Spanish:
	                // The embedded \n breaks the message onto two lines in the TextMesh; the
	                // Korean and Chinese texts carry no break.
	                text.text = "Necesitas aceptar los permisos de CAMARA \n para escanear codigos QR";
	                ok.text = "OK";
	                cancel.text = "Cancelar";
	                break;
	            case SystemLanguage.Korean:
	                text.text = "QR 코드를 스캔하려면 " +
	                "카메라 승인이 필요합니다. ";
	                ok.text = "확인";
	                cancel.text = "취소";
	                break;
	            case SystemLanguage.Italian:
	                text.text = "Hai bisogno dei permessi della FOTOCAMERA \n " +
	                "per scansionare i codici QR.";
	                ok.text = "OK";
	                cancel.text = "Cancellare";
	                break;
	            case SystemLanguage.Japanese:
	                text.text = "QRコードをスキャンするには \n カメラへのアクセス許可が必要です。";
	                ok.text = "OK";
	                cancel.text = "キャンセル";
	                break;
	            // The plain, simplified and traditional Chinese cases all set the same strings.
	            case SystemLanguage.Chinese:
	                text.text = "您需要摄像头权限才能扫描QR码。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.ChineseSimplified:
	                text.text = "您需要摄像头权限才能扫描QR码。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.ChineseTraditional:
	                text.text = "您需要摄像头权限才能扫描QR码。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.Russian:
	                text.text ="Вам необходимо разрешение для КАМЕРЫ, \n чтобы сканировать QR-коды.";
	                ok.text = "OK";
	                cancel.text = "Отмена";
	                break;
	            case SystemLanguage.Portuguese:
	                text.text ="Você precisa permitir a CÂMERA \n para escanear códigos QR.";
	                ok.text = "OK";
	                cancel.text = "Cancelar";
	                break;
	            case SystemLanguage.German:
	                text.text ="KAMERA-Berechtigung ist erforderlich, " +
	                "\n um QR-Codes zu scannen.";
	                ok.text = "OK";
	                cancel.text = "Abbrechen";
	                break;
	            case SystemLanguage.French:
	                text.text ="Il vous faut l’autorisation de l’APPAREIL PHOTO \n " +
	                "pour scanner les codes QR.";
	                ok.text = "OK";
	                cancel.text = "Annuler";
	                break;
	            // Any language not listed, English included, lands here.
	            default:
	                text.text = "You need the CAMERA permission \n to scan QR codes.";
	                ok.text = "OK";
	                cancel.text = "Cancel";
	                break;
	        }
		}

    }

 
}
