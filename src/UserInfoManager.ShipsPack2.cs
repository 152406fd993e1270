/*
 * Grants the second ships pack by marking ships "05" to "09" in navesInfo, and the skins each one
 * looks up, as available. Each item that was locked before is reported to NewUnlockManager once.
 * After each ship, the method hides the GetItButton object if the ship menu scene is open with
 * that ship selected. Once all five ships are done, it calls updateUnlockedItemsCofre, records the
 * pack in the stats info and sets the saving flag on the project's SceneManager. Items that are
 * already available are written again without a second notification, so a repeat call only repeats
 * the button, stats and saving steps.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Tapjoy;

using Debug = UnityEngine.Debug;


public partial class UserInfoManager : MonoBehaviour
{
    /// <summary>
    /// Runs the same grant block for ships 5 to 9 in turn. Each item's old flag is checked before
    /// true is written, so a notification goes out only on a false-to-true change. For example, if
    /// ship 5 is locked but all its skins are open, there is one newNaveUnlocked(5) call and no
    /// skin notifications. Any exception in a block stops the method before the stats and saving
    /// steps at the end.
    /// </summary>
    public void unlockShipsPack2()
    {
        // If the key is missing, this ship's flags and notifications are skipped. The button step
        // below still runs because it sits outside this block.
        if (navesInfo.ContainsKey("05"))
        {
            if (!navesInfo["05"].avaliable)           //PREV FALSE BUT CONTAINED KEY
            {
                // Called before the flag is written, while avaliable still reads false. The ship
                // goes in as the int 5, while the dictionary key is the two-digit string "05".
                NewUnlockManager.Instance.newNaveUnlocked(5);
            }
            // Written unconditionally, so a ship that was already available is left unchanged.
            navesInfo["05"].avaliable = true;
            // Skins are reached in two ways: skins[0], skins[1] and skins[2] by list position, and
            // the others by Find on id. The list must hold at least three entries, or this index
            // throws ArgumentOutOfRangeException.
            if (!navesInfo["05"].skins[0].avaliable)
            {
                // This skin code joins the ship key and the list position: "05" plus index 0 gives
                // "050".
                NewUnlockManager.Instance.newSkinUnlocked("050");
            }
            navesInfo["05"].skins[0].avaliable = true;
            // List.Find returns null when no skin has the id, and reading avaliable on null throws
            // NullReferenceException. So every id from "00" to "03", "10" to "13" and "20" to "23"
            // must be present in the list.
            if (!(navesInfo["05"].skins.Find(x => x.id == "00").avaliable))
            {
                // Here the code joins the ship key and the skin id: "05" plus "00" gives "0500".
                // These four-character codes cannot equal the three-character codes sent for the
                // indexed entries.
                NewUnlockManager.Instance.newSkinUnlocked("0500");
            }
            // Find runs a second time for the write, so each id-based skin causes two scans of the
            // list.
            navesInfo["05"].skins.Find(x => x.id == "00").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "01").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0501");
            }
            navesInfo["05"].skins.Find(x => x.id == "01").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "02").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0502");
            }
            navesInfo["05"].skins.Find(x => x.id == "02").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "03").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0503");
            }
            navesInfo["05"].skins.Find(x => x.id == "03").avaliable = true;
            // The pattern repeats from index 1: the indexed entry first, then ids "10" to "13".
            // Code "051" is the ship key plus index 1.
            if (!navesInfo["05"].skins[1].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("051");
            }
            navesInfo["05"].skins[1].avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "10").avaliable))
            {
                // Code "0510" is the ship key plus id "10", following the same rule as "0500".
                NewUnlockManager.Instance.newSkinUnlocked("0510");
            }
            navesInfo["05"].skins.Find(x => x.id == "10").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "11").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0511");
            }
            navesInfo["05"].skins.Find(x => x.id == "11").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "12").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0512");
            }
            navesInfo["05"].skins.Find(x => x.id == "12").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "13").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0513");
            }
            navesInfo["05"].skins.Find(x => x.id == "13").avaliable = true;
            // The third indexed entry, followed by ids "20" to "23", the last group for ship 5.
            if (!navesInfo["05"].skins[2].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("052");
            }
            // Once this block finishes, ship 5 and every skin it touched read true, whatever they
            // held before.
            navesInfo["05"].skins[2].avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "20").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0520");
            }
            navesInfo["05"].skins.Find(x => x.id == "20").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "21").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0521");
            }
            navesInfo["05"].skins.Find(x => x.id == "21").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "22").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0522");
            }
            navesInfo["05"].skins.Find(x => x.id == "22").avaliable = true;
            if (!(navesInfo["05"].skins.Find(x => x.id == "23").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0523");
            }
            navesInfo["05"].skins.Find(x => x.id == "23").avaliable = true;
        }
        // Convert.ToInt32("05") evaluates to 5, the form GetNaveSelectedInt returns. Only this
        // check uses Equals with OrdinalIgnoreCase, so a scene named "menu naves" also matches;
        // the four later checks use == and need the exact case. Because && short-circuits,
        // NaveSelectionManager.Instance is read only when the scene name matches.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Menu Naves", StringComparison.OrdinalIgnoreCase) && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32("05"))
        {

            // GameObject.Find returns only active objects, so after the button is deactivated this
            // lookup returns null and the step is skipped. The null check also covers a scene that
            // has no object with this name.
            if (GameObject.Find("GetItButton") != null)

            {
                // Find is called again rather than reusing the result from the check above.
                // GetNaveSelectedInt yields a single number, so at most one of the five button
                // checks in a call can match.
                GameObject.Find("GetItButton").gameObject.SetActive(false);

            }
        }


        // Ship 6 repeats the ship 5 block with key "06", ship number 6 and skin codes "060" to
        // "0623".
        if (navesInfo.ContainsKey("06"))
        {
            if (!navesInfo["06"].avaliable)           //PREV FALSE BUT CONTAINED KEY
            {
                NewUnlockManager.Instance.newNaveUnlocked(6);
            }
            navesInfo["06"].avaliable = true;
            // Same order as ship 5, with the indexed entry before its ids; only the prefix of each
            // code changes, so "06" with id "12" gives "0612".
            if (!navesInfo["06"].skins[0].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("060");
            }
            navesInfo["06"].skins[0].avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "00").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0600");
            }
            navesInfo["06"].skins.Find(x => x.id == "00").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "01").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0601");
            }
            navesInfo["06"].skins.Find(x => x.id == "01").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "02").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0602");
            }
            navesInfo["06"].skins.Find(x => x.id == "02").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "03").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0603");
            }
            navesInfo["06"].skins.Find(x => x.id == "03").avaliable = true;
            if (!navesInfo["06"].skins[1].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("061");
            }
            navesInfo["06"].skins[1].avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "10").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0610");
            }
            navesInfo["06"].skins.Find(x => x.id == "10").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "11").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0611");
            }
            navesInfo["06"].skins.Find(x => x.id == "11").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "12").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0612");
            }
            navesInfo["06"].skins.Find(x => x.id == "12").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "13").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0613");
            }
            navesInfo["06"].skins.Find(x => x.id == "13").avaliable = true;
            if (!navesInfo["06"].skins[2].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("062");
            }
            navesInfo["06"].skins[2].avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "20").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0620");
            }
            navesInfo["06"].skins.Find(x => x.id == "20").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "21").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0621");
            }
            navesInfo["06"].skins.Find(x => x.id == "21").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "22").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0622");
            }
            navesInfo["06"].skins.Find(x => x.id == "22").avaliable = true;
            if (!(navesInfo["06"].skins.Find(x => x.id == "23").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0623");
            }
            navesInfo["06"].skins.Find(x => x.id == "23").avaliable = true;
        }
        // An exact, case-sensitive scene name match; Convert.ToInt32("06") is 6.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Naves" && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32("06"))
        {

            if (GameObject.Find("GetItButton") != null)

            {
                GameObject.Find("GetItButton").gameObject.SetActive(false);

            }

        }


        // Ship 7 follows the same steps with key "07": newNaveUnlocked(7) when locked, then skin
        // codes "070", and "0700" through "0723".
        if (navesInfo.ContainsKey("07"))
        {
            if (!navesInfo["07"].avaliable)           //PREV FALSE BUT CONTAINED KEY
            {
                NewUnlockManager.Instance.newNaveUnlocked(7);
            }
            navesInfo["07"].avaliable = true;
            // As with ship 5, a skins list with fewer than three entries throws here.
            if (!navesInfo["07"].skins[0].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("070");
            }
            navesInfo["07"].skins[0].avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "00").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0700");
            }
            navesInfo["07"].skins.Find(x => x.id == "00").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "01").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0701");
            }
            navesInfo["07"].skins.Find(x => x.id == "01").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "02").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0702");
            }
            navesInfo["07"].skins.Find(x => x.id == "02").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "03").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0703");
            }
            navesInfo["07"].skins.Find(x => x.id == "03").avaliable = true;
            if (!navesInfo["07"].skins[1].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("071");
            }
            navesInfo["07"].skins[1].avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "10").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0710");
            }
            navesInfo["07"].skins.Find(x => x.id == "10").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "11").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0711");
            }
            navesInfo["07"].skins.Find(x => x.id == "11").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "12").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0712");
            }
            navesInfo["07"].skins.Find(x => x.id == "12").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "13").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0713");
            }
            navesInfo["07"].skins.Find(x => x.id == "13").avaliable = true;
            if (!navesInfo["07"].skins[2].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("072");
            }
            navesInfo["07"].skins[2].avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "20").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0720");
            }
            navesInfo["07"].skins.Find(x => x.id == "20").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "21").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0721");
            }
            navesInfo["07"].skins.Find(x => x.id == "21").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "22").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0722");
            }
            navesInfo["07"].skins.Find(x => x.id == "22").avaliable = true;
            if (!(navesInfo["07"].skins.Find(x => x.id == "23").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0723");
            }
            navesInfo["07"].skins.Find(x => x.id == "23").avaliable = true;
        }
        // Hides the button only when ship 7 is the selected ship in the ship menu.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Naves" && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32("07"))
        {

            if (GameObject.Find("GetItButton") != null)

            {
                GameObject.Find("GetItButton").gameObject.SetActive(false);

            }
        }


        // The ship 8 block uses key "08"; a locked ship produces newNaveUnlocked(8).
        if (navesInfo.ContainsKey("08"))
        {
            if (!navesInfo["08"].avaliable)           //PREV FALSE BUT CONTAINED KEY
            {
                NewUnlockManager.Instance.newNaveUnlocked(8);
            }
            navesInfo["08"].avaliable = true;
            if (!navesInfo["08"].skins[0].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("080");
            }
            navesInfo["08"].skins[0].avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "00").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0800");
            }
            navesInfo["08"].skins.Find(x => x.id == "00").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "01").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0801");
            }
            navesInfo["08"].skins.Find(x => x.id == "01").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "02").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0802");
            }
            navesInfo["08"].skins.Find(x => x.id == "02").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "03").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0803");
            }
            navesInfo["08"].skins.Find(x => x.id == "03").avaliable = true;
            if (!navesInfo["08"].skins[1].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("081");
            }
            navesInfo["08"].skins[1].avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "10").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0810");
            }
            navesInfo["08"].skins.Find(x => x.id == "10").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "11").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0811");
            }
            navesInfo["08"].skins.Find(x => x.id == "11").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "12").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0812");
            }
            navesInfo["08"].skins.Find(x => x.id == "12").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "13").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0813");
            }
            navesInfo["08"].skins.Find(x => x.id == "13").avaliable = true;
            if (!navesInfo["08"].skins[2].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("082");
            }
            navesInfo["08"].skins[2].avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "20").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0820");
            }
            navesInfo["08"].skins.Find(x => x.id == "20").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "21").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0821");
            }
            navesInfo["08"].skins.Find(x => x.id == "21").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "22").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0822");
            }
            navesInfo["08"].skins.Find(x => x.id == "22").avaliable = true;
            if (!(navesInfo["08"].skins.Find(x => x.id == "23").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0823");
            }
            navesInfo["08"].skins.Find(x => x.id == "23").avaliable = true;
        }
        // Button step for ship 8, skipped when another ship is selected or another scene is open.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Naves" && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32("08"))
        {

            if (GameObject.Find("GetItButton") != null)

            {
                GameObject.Find("GetItButton").gameObject.SetActive(false);

            }
        }

        // The ship 9 block, the last ship in the pack.
        if (navesInfo.ContainsKey("09"))
        {
            if (!navesInfo["09"].avaliable)           //PREV FALSE BUT CONTAINED KEY
            {
                // Ship number 9 goes in as an int, as 5 did for ship 5.
                NewUnlockManager.Instance.newNaveUnlocked(9);
            }
            navesInfo["09"].avaliable = true;
            if (!navesInfo["09"].skins[0].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("090");
            }
            navesInfo["09"].skins[0].avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "00").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0900");
            }
            navesInfo["09"].skins.Find(x => x.id == "00").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "01").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0901");
            }
            navesInfo["09"].skins.Find(x => x.id == "01").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "02").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0902");
            }
            navesInfo["09"].skins.Find(x => x.id == "02").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "03").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0903");
            }
            navesInfo["09"].skins.Find(x => x.id == "03").avaliable = true;
            if (!navesInfo["09"].skins[1].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("091");
            }
            navesInfo["09"].skins[1].avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "10").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0910");
            }
            navesInfo["09"].skins.Find(x => x.id == "10").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "11").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0911");
            }
            navesInfo["09"].skins.Find(x => x.id == "11").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "12").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0912");
            }
            navesInfo["09"].skins.Find(x => x.id == "12").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "13").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0913");
            }
            navesInfo["09"].skins.Find(x => x.id == "13").avaliable = true;
            if (!navesInfo["09"].skins[2].avaliable)
            {
                NewUnlockManager.Instance.newSkinUnlocked("092");
            }
            navesInfo["09"].skins[2].avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "20").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0920");
            }
            navesInfo["09"].skins.Find(x => x.id == "20").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "21").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0921");
            }
            navesInfo["09"].skins.Find(x => x.id == "21").avaliable = true;
            if (!(navesInfo["09"].skins.Find(x => x.id == "22").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0922");
            }
            navesInfo["09"].skins.Find(x => x.id == "22").avaliable = true;
            // The final skin of the pack; its code "0923" is the last notification this method can
            // send.
            if (!(navesInfo["09"].skins.Find(x => x.id == "23").avaliable))
            {
                NewUnlockManager.Instance.newSkinUnlocked("0923");
            }
            navesInfo["09"].skins.Find(x => x.id == "23").avaliable = true;
        }
        // Convert.ToInt32("09") is 9. This is the last of the five button checks.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu Naves" && NaveSelectionManager.Instance.GetNaveSelectedInt() == Convert.ToInt32("09"))
        {

            if (GameObject.Find("GetItButton") != null)

            {
                GameObject.Find("GetItButton").gameObject.SetActive(false);

            }
        }

        // Called once, after all five ships have been written, rather than once per ship. It is
        // not reached at all if an index or Find lookup above threw.
        updateUnlockedItemsCofre();

        // Set even when none of the keys "05" to "09" exist in navesInfo, so the pack is recorded
        // whatever the dictionary held. It is reached through Instance rather than through this
        // object directly.
        Instance.GetStatsInfo().packNaves2 = true;

        // This SceneManager is not the UnityEngine.SceneManagement type used in the scene checks,
        // which has no Instance member. The flag is set as the very last step, after every other
        // change in this method.
        SceneManager.Instance.bSavingAvaliable = true;
    }
}
