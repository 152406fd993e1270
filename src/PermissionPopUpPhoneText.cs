/*
 * Sets the phone permission popup's message and button labels on Awake, from LanguageManager when
 * present or else from a switch on the device language; the message explains that the permission
 * is needed to read the device ID for the online mode profile.
 */
using UnityEngine;

public class PermissionPopUpPhoneText : MonoBehaviour 
{

    public TextMesh text;
    public TextMesh ok;
    public TextMesh cancel;

    // Use this for initialization
    void Awake()
    {
		// Fetched once; the check below decides between the localized lookup and the built-in
		// table.
		LanguageManager lm = LanguageManager.Instance;

		if (lm)
		{
			// Uses the phone-specific message key; the OK and CANCEL keys are the same ones the
			// camera popup uses.
			text.text = lm.getText (WordsIdsEnum.PERMISSION_POPUP_PHONE);
			ok.text = lm.getText (WordsIdsEnum.OK);
			cancel.text = lm.getText (WordsIdsEnum.CANCEL);
		}
		else {
	        SystemLanguage lang = Application.systemLanguage;
	        // Every case assigns all three meshes; a language with no case, English among them,
	        // gets the default text.
	        switch (lang)
	        {
	            case SystemLanguage.Spanish:
	                // Long messages are built by joining literals, with \n forcing line breaks in
	                // the TextMesh; Spanish puts its break in a literal of its own.
	                text.text = "Se necesita el permiso de TELEFONO para accede a la ID del dispositivo, " +
	                "\n " +
	                "necesaria para crear tu perfil del \"Modo Online\".";
	                ok.text = "OK";
	                cancel.text = "Cancelar";
	                break;
	            case SystemLanguage.Korean:
	                text.text = "전화 권한은 장치 ID에 액세스하는 데 필요하며, " +
	                "\n \"온라인 모드\" 프로필을 작성하는 데 필요합니다.";
	                ok.text = "확인";
	                cancel.text = "취소";
	                break;
	            case SystemLanguage.Italian:
	                text.text = "Per accedere all’ID del dispositivo, che serve per creare il tuo profilo " +
	                "\n " +
	                "per la \"Modalità Online\", è necessario il permesso del TELEFONO.";
	                ok.text = "OK";
	                cancel.text = "Cancellare";
	                break;
	            case SystemLanguage.Japanese:
	                text.text = "携帯電話のアクセス許可は、デバイスIDにアクセスするためや " +
	                "\n「オンラインモード」プロフィールを作成するために必要です。";
	                ok.text = "OK";
	                cancel.text = "キャンセル";

	                break;
	            // The three Chinese cases repeat identical strings, so a wording change has to be
	            // made in each.
	            case SystemLanguage.Chinese:
	                text.text = "需要手机访问权限获取设备ID " +
	                "\n 以创建您的“线上模式”个人资料。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.ChineseSimplified:
	                text.text = "需要手机访问权限获取设备ID " +
	                "\n 以创建您的“线上模式”个人资料。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.ChineseTraditional:
	                text.text = "需要手机访问权限获取设备ID " +
	                "\n 以创建您的“线上模式”个人资料。";
	                ok.text = "好";
	                cancel.text = "取消";
	                break;
	            case SystemLanguage.Russian:
	                // The Russian text carries two forced breaks, splitting it over three lines.
	                text.text = "Для доступа к идентификатору устройства, \n " +
	                "необходимому для создания профиля \n «Онлайн-режим», требуется разрешение ТЕЛЕФОНА.";
	                ok.text = "OK";
	                cancel.text = "Отмена";
	                break;
	            case SystemLanguage.Portuguese:
	                text.text = "A permissão do TELEFONE é necessária para acessar a ID do dispositivo, \n " +
	                "Necessária para criar o seu perfil do \"Modo Online\".";
	                ok.text = "OK";
	                cancel.text = "Cancelar";
	                break;
	            case SystemLanguage.German:
	                // German is the longest message, split by two breaks into three lines.
	                text.text = "DIE TELEFON-Berechtigung ist erforderlich, \n " +
	                "um auf die Gerät-ID zuzugreifen, \n " +
	                "die zum Erstellen Ihres \"Online-Modus\"-Profils erforderlich ist.";
	                ok.text = "OK";
	                cancel.text = "Abbrechen";
	                break;
	            case SystemLanguage.French:
	                text.text = "L’autorisation du TÉLÉPHONE est nécessaire pour accéder à \n " +
	                "l’identifiant de l’appareil, requis pour créer votre profil «Mode en ligne».";
	                ok.text = "OK";
	                cancel.text = "Annuler";
	                break;
	            // The English default also serves as the text for any language Unity reports that
	            // is not listed above.
	            default:
	                text.text = "The PHONE permission is needed to access the device ID, \n " +
	                "required to create your \"Online Mode\" profile.";
	                ok.text = "OK";
	                cancel.text = "Cancel";
	                break;
	        }
		}
    }
}
