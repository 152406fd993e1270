/*
 * Sets the storage permission popup's message and button labels on Awake purely from the device
 * language, with no LanguageManager lookup, unlike the camera and phone popups.
 */
using UnityEngine;

public class PermissionPopUpStorageText : MonoBehaviour
{

    public TextMesh text;
    public TextMesh ok;
    public TextMesh cancel;

    // Use this for initialization
    void Awake()
    {
        // Read on each Awake, so the language in effect when the popup is loaded decides the text.
        SystemLanguage lang = Application.systemLanguage;
        // Each case writes all three meshes; an unlisted language, English included, gets the
        // default.
        switch (lang)
        {
            case SystemLanguage.Spanish:
                text.text = "Necesitas los permisos de ALMACENAMIENTO \n para jugar";
                ok.text = "OK";
                cancel.text = "Cancelar";
                break;
            case SystemLanguage.Korean:
                // The Korean message joins two literals with no break, so the TextMesh shows it on
                // one line.
                text.text = "게임을 플레이 하려면 " +
                "저장 승인이 필요합니다.";

                ok.text = "확인";
                cancel.text = "취소";
                break;
            case SystemLanguage.Italian:
                text.text = "Hai bisogno dei permessi di MEMORIA \n " +
                "per giocare.";

                ok.text = "OK";
                cancel.text = "Cancellare";
                break;
            case SystemLanguage.Japanese:
                text.text = "本ゲームをプレイするには \n ストレージへのアクセス許可が必要です。";
                ok.text = "OK";
                cancel.text = "キャンセル";
                break;
            // Chinese, traditional and simplified share one string set; here traditional is listed
            // before simplified, which has no effect since each case breaks.
            case SystemLanguage.Chinese:
                text.text = "您需要存储权限才能玩这款游戏。";
                ok.text = "好";
                cancel.text = "取消";
                break;
            case SystemLanguage.ChineseTraditional:
                text.text = "您需要存储权限才能玩这款游戏。";
                ok.text = "好";
                cancel.text = "取消";
                break;
            case SystemLanguage.ChineseSimplified:
                text.text = "您需要存储权限才能玩这款游戏。";
                ok.text = "好";
                cancel.text = "取消";
                break;
            case SystemLanguage.Russian:
                // The Russian text puts its break at the end of the first literal, and the second
                // literal begins with a space.
                text.text ="Вам необходимо разрешение на ХРАНЕНИЕ, \n" +
                " чтобы играть в эту игру.";
                ok.text = "OK";
                cancel.text = "Отмена";
                break;
            case SystemLanguage.Portuguese:
                text.text ="Você precisa permitir o ARMAZENAMENTO \n para jogar.";
                ok.text = "OK";
                cancel.text = "Cancelar";
                break;
            case SystemLanguage.German:
                text.text ="SPEICHER-Berechtigung ist erforderlich, \n " +
                "um das Spiel zu spielen.";
                ok.text = "OK";
                cancel.text = "Abbrechen";
                break;
            case SystemLanguage.French:
                text.text ="Il vous faut l’autorisation de STOCKAGE \n " +
                "pour jouer au jeu.";
                ok.text = "OK";
                cancel.text = "Annuler";
                break;
            // Fallback for every language without its own case.
            default:
                text.text = "You need the STORAGE permission \n to play the game.";
                ok.text = "OK";
                cancel.text = "Cancel";
                break;
        }
    }
}
