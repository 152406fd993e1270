/*
 * Grants the contents of each kind of reward chest and passes the results to a CameraRenderCofre
 * found in the scene by name. Each public opener follows the same order: find the camera, set its
 * mode string, clear it with reset, roll integer percentages against the per-chest probability
 * objects, and change currency or unlocks through UserInfoManager.Instance. It then calls
 * CreateXML, sends an analytics event and adds one to the chest-open achievement. Ship, skin and
 * track grants go through three private tier-cascade helpers that share the nCofreItem counter,
 * which keeps each displayed key distinct within one chest.
 */
using UnityEngine;
using System;


/// <summary>
/// MonoBehaviour whose public methods open the different chests. The private grant helpers write
/// into crc, so they assume the public method that called them has already assigned it.
/// </summary>
public class Cofres : MonoBehaviour
{
    private bool returnMoney;
    /// <summary>
    /// Each of these six probability objects holds percentage thresholds that are compared with a
    /// roll from UnityEngine.Random.Range(0, 100). That int overload returns 0 to 99, so a
    /// threshold of 40 succeeds on 40 of the 100 possible outcomes. The fields are public so Unity
    /// can assign them in the Inspector.
    /// </summary>
    public CofreRecompensaProbability cofreRecompensa;
	public CofreRegaloProbability cofreRegalo;
	public CofreConstructorProbability cofreConstructor;
    public CofreCompetidorProbability cofreCompetidor;
    public CofreCosmicoProbability cofreCosmico;
    public CofreHangarProbability cofreHangar;
    /// <summary>
    /// The display camera for the current chest. Each rolling opener reassigns it through
    /// GameObject.Find before calling reset, and the helpers fill its desbloqueables,
    /// desbloqueables2 and desbloqueablesTier collections.
    /// </summary>
    private CameraRenderCofre crc;
    /// <summary>
    /// Suffix added to ship, skin, track, slot and environment keys, so that two grants of the same
    /// id in one chest produce different keys. reset sets it to 0, and the helpers increment it
    /// after each grant. Example: ship "03" granted first gives key "030", and the next ship grant
    /// of "03" would give "031".
    /// </summary>
    private int nCofreItem = 0;



	/// <summary>
	/// Opens the special gift without setting crc.mode, so the camera keeps whatever mode it
	/// already held. Rolls 0–49 prefer a coin-priced basic skin and fall back to an asset when no
	/// such skin is left. Rolls 50–99 prefer an asset and fall back to a skin. In the first half,
	/// nothing is granted when no coin skin remains and no asset can be unlocked.
	/// </summary>
	public void unlockSpecialCosmoramaGift()
	{
		UserInfoManager.Instance.updateUnlockedItemsCofre();

		//En este cofre nos saldrá un asset o 1 avatar basic.
		crc = GameObject.Find ("CameraRenderCofre").GetComponent<CameraRenderCofre>();
		// reset calls crc.reset, so it must come after the Find above. It also restarts the key
		// suffix at 0.
		reset();

		// The int overload gives 0 to 99, stored in a float. Values below 50 take the skin-first
		// branch.
		float cof =  UnityEngine.Random.Range (0, 100);
		if (cof < 50)
		{
			if (UserInfoManager.Instance.noUnlockedSkinsKohins.Count == 0) {
				if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ()) {
					// The asset key is the NumAssetUnlockedGraphic counter read after
					// UnlockFirstAssetAvaliable returned true, labelled "Asset".
					crc.desbloqueables.Add (UserInfoManager.Instance.NumAssetUnlockedGraphic.ToString (), "Asset");
				}
			} else {
				// Upgrade is allowed here, so unlockSkinCofre moves on to rare, special and mystic
				// when the lower coin-skin lists are empty.
				unlockSkinCofre ("basic", true, true);
			}
		}
		else
		{
			// A true result from UnlockFirstAssetAvaliable is treated as the asset having been
			// unlocked. Only a false result leads to the skin fallback.
			if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ())
			{
				crc.desbloqueables.Add (UserInfoManager.Instance.NumAssetUnlockedGraphic.ToString(), "Asset");
			}
			else
			{
				// This is the same request as the skin branch above, because the third argument
				// defaults to true.
				unlockSkinCofre ("basic", true);
			}
		}

		UserInfoManager.Instance.CreateXML ();
	}

	    /// <summary>
	    /// Video-reward entry. It hides the "Cofre Recompensa" object and then rolls the reward
	    /// chest directly with activate false.
	    /// </summary>
	    public void unlockCofreRecompensaVideo()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

        // The chest object is found as a child of crc.transform.parent, so the camera must stay
        // under that parent for this lookup to find it.
        crc.transform.parent.FindChild("Cofre Recompensa").gameObject.SetActive(false);
        unlockCofreRecompensa(false);

    }

    /// <summary>
    /// Two-phase reward chest. With activate true it only shows the "Cofre Recompensa" object; with
    /// activate false it rolls one reward. The cumulative thresholds in cofreRecompensa select, in
    /// order, kohins, tokens, track pieces, or an RGB. Example with ProbKohins 40, ProbTokens 30
    /// and ProbPista 20: rolls 0–39 give kohins, 40–69 tokens, 70–89 track pieces and 90–99 an RGB.
    /// </summary>
    public void unlockCofreRecompensa(bool activate = true)
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();



        // The show-only phase grants nothing, and it skips saving, analytics and the achievement,
        // which run only in the else branch.
        if (activate == true)
        {
            crc.transform.parent.FindChild("Cofre Recompensa").gameObject.SetActive(true);
        }
        else
        {
            // Mode string handed to the camera. unlockRGBRecompensa uses the same "RECOMPENSA"
            // value.
            crc.mode = "RECOMPENSA";

            reset();
            UserInfoManager.Instance.updateUnlockedItemsCofre();


            float cof = UnityEngine.Random.Range(0, 100);

            // A PlayerPrefs counter still at 0 marks the first opening. Forcing the roll to 100
            // puts it past every cumulative threshold that sums to 100 or less, so under such
            // settings the first chest lands in the RGB branch.
            if (PlayerPrefs.GetInt("FirstCofreRecompensa", 0) == 0)
            {
                cof = 100;
            }

            // The counter goes up on every rolled opening, not just the first. GetInt without a
            // default returns 0 when the key is absent.
            int auxCofFirst = PlayerPrefs.GetInt("FirstCofreRecompensa");
            auxCofFirst = auxCofFirst + 1;
            PlayerPrefs.SetInt("FirstCofreRecompensa", auxCofFirst);

            // Each else-if adds the next probability to a running sum. The three fields together
            // must stay below 100 for ordinary rolls of 0–99 to reach the RGB branch.
            if (cof < cofreRecompensa.ProbKohins)
            {
                // Range(0, 16) gives 0–15, so the grant is 100 to 475 kohins in steps of 25. For
                // example, a draw of 6 gives 100 + 150 = 250.
                int nKohins = 100 + (25 * UnityEngine.Random.Range(0, 16));
                UserInfoManager.Instance.GetPlayerInfo().kohins += nKohins;
                crc.desbloqueables.Add("KOHINS", nKohins.ToString());
            }
            else if (cof < cofreRecompensa.ProbKohins + cofreRecompensa.ProbTokens)
            {
                // Range(0, 8) gives 0–7, so the grant is 2 to 9 tokens.
                int nTokens = 2 + UnityEngine.Random.Range(0, 8);
                crc.desbloqueables.Add("TOKENS", nTokens.ToString());
                UserInfoManager.Instance.GetPlayerInfo().tokens += nTokens;
            }
            else if (cof < cofreRecompensa.ProbKohins + cofreRecompensa.ProbTokens + cofreRecompensa.ProbPista)
            {
                // Picks one basic track the player already has. The piece count comes from that
                // track's own tier through tracksPiecesAssignRecompensa; for a basic track that is
                // 4 or 5.
                int uTNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.unlockedTracksBasic.Count);
                int nValor = tracksPiecesAssignRecompensa(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksBasic[uTNum]).tier);
                addTrackPieces(UserInfoManager.Instance.unlockedTracksBasic[uTNum], nValor);
                // The key is the track name plus nCofreItem, which is still 0 after reset because
                // this path never increments it. "TrackN" is the label the helpers also use for
                // pieces added to an owned track, as opposed to "Track" for a new unlock.
                crc.desbloqueables.Add(UserInfoManager.Instance.unlockedTracksBasic[uTNum] + nCofreItem, "TrackN");
                crc.desbloqueablesTier.Add(UserInfoManager.Instance.unlockedTracksBasic[uTNum] + nCofreItem, "BASIC");
                // Stores the piece count on the camera next to the entry. A later track grant in
                // the same chest would overwrite it.
                crc.tracksN = nValor;
                
            }
            else
            {
                // When every available RGB is already unlocked, the method calls itself again with
                // activate still false. That call resets the camera, increments the first-opening
                // counter again and draws a new roll, and this repeats until a roll lands in the
                // kohins, tokens or track range.
                if (UserInfoManager.Instance.areAllAvaliableRGBsUnlocked() == true)
                {
                    unlockCofreRecompensa(activate);
                }
                else
                {
                    // Picks a random locked RGB name and splits it by position: two characters of
                    // type, one digit of number and one digit of price. Example: a name "XY34"
                    // gives type "XY", number 3 and price 4 for UnlockRGB. Convert.ToInt32 throws
                    // if either position is not a digit.
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedRGBs.Count);
                    string newRGBname = UserInfoManager.Instance.noUnlockedRGBs[uNum];
                    string typeRGB = newRGBname.Substring(0, 2);
                    string numRGB = newRGBname.Substring(2, 1);
                    string priceRGB = newRGBname.Substring(3, 1);
                    UserInfoManager.Instance.UnlockRGB(typeRGB, Convert.ToInt32(numRGB), Convert.ToInt32(priceRGB));
                    // The RGB name itself is the display key, and its tier label is always
                    // "BASIC".
                    crc.desbloqueables.Add(newRGBname, "RGB");
                    crc.desbloqueablesTier.Add(newRGBname, "BASIC");
                }

            }
            UserInfoManager.Instance.updateUnlockedItemsCofre();

            UserInfoManager.Instance.CreateXML();
            // The analytics component is fetched with GetComponent from the UserInfoManager
            // object, so it must be attached to that same GameObject for this call to succeed.
            UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("recompensa");
            // Every opened chest adds 1 to the chest-open achievement, whatever it contained.
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
        }
    }


    /// <summary>
    /// Hangar chest. It uses the same kohins/tokens/RGB cascade as the reward chest, with smaller
    /// amounts, no track branch, no show-only phase and no first-opening override.
    /// </summary>
    public void unlockCofreHangar()
    {


        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();




        // Mode string for the camera, set before reset and before the grants.
        crc.mode = "HANGAR";

        reset();
        UserInfoManager.Instance.updateUnlockedItemsCofre();
        float cof = UnityEngine.Random.Range(0, 100);
        if (cof < cofreHangar.ProbKohins)
        {
            // Range(0, 6) gives 0–5, so the grant is 100 to 225 kohins.
            int nKohins = 100 + (25 * UnityEngine.Random.Range(0, 6));
            UserInfoManager.Instance.GetPlayerInfo().kohins += nKohins;
            crc.desbloqueables.Add("KOHINS", nKohins.ToString());
        }
        else if (cof < cofreHangar.ProbKohins + cofreHangar.ProbTokens)
        {
            // Range(0, 4) gives 0–3, so the grant is 2 to 5 tokens.
            int nTokens = 2 + UnityEngine.Random.Range(0, 4);
            crc.desbloqueables.Add("TOKENS", nTokens.ToString());
            UserInfoManager.Instance.GetPlayerInfo().tokens += nTokens;
        }else
        {
            // Rolls at or above ProbKohins + ProbTokens aim for an RGB. If none is left, the
            // method calls itself to roll again, repeating until the roll falls in the kohins or
            // tokens range.
            if (UserInfoManager.Instance.areAllAvaliableRGBsUnlocked() == true)
            {
                unlockCofreHangar();
            }
            else
            {
                // Splits the RGB name by position in the same way as the reward chest: type from
                // characters 0–1, number from 2, price from 3.
                int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedRGBs.Count);
                string newRGBname = UserInfoManager.Instance.noUnlockedRGBs[uNum];
                string typeRGB = newRGBname.Substring(0, 2);
                string numRGB = newRGBname.Substring(2, 1);
                string priceRGB = newRGBname.Substring(3, 1);
                UserInfoManager.Instance.UnlockRGB(typeRGB, Convert.ToInt32(numRGB), Convert.ToInt32(priceRGB));
                crc.desbloqueables.Add(newRGBname, "RGB");
                crc.desbloqueablesTier.Add(newRGBname, "BASIC");
            }
        }

        UserInfoManager.Instance.updateUnlockedItemsCofre();

        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("hangar");
        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);

    }





    /// <summary>
    /// Reward-chest variant that grants only an RGB. With activate true it shows the chest object.
    /// With activate false it unlocks one random locked RGB, or only logs when none remain.
    /// </summary>
    public void unlockRGBRecompensa(bool activate = true)
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();
        
        if (activate == true)
        {
            crc.transform.parent.FindChild("Cofre Recompensa").gameObject.SetActive(true);
        }
        else
        {
            crc.mode = "RECOMPENSA";

            reset();
            UserInfoManager.Instance.updateUnlockedItemsCofre();


            // There is no reroll here. When every available RGB is unlocked, the camera stays
            // empty after reset.
            if (UserInfoManager.Instance.areAllAvaliableRGBsUnlocked() == false)
            {
                int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedRGBs.Count);
                string newRGBname = UserInfoManager.Instance.noUnlockedRGBs[uNum];
                string typeRGB = newRGBname.Substring(0, 2);
                string numRGB = newRGBname.Substring(2, 1);
                string priceRGB = newRGBname.Substring(3, 1);
                UserInfoManager.Instance.UnlockRGB(typeRGB, Convert.ToInt32(numRGB), Convert.ToInt32(priceRGB));
                crc.desbloqueables.Add(newRGBname, "RGB");
                crc.desbloqueablesTier.Add(newRGBname, "BASIC");
            }
            else
            {
                UnityEngine.Debug.Log("All RGBS Unlocked");
            }

            
        }

        // These closing steps sit after the if/else, so they run for both values of activate,
        // including the show-only call.
        UserInfoManager.Instance.updateUnlockedItemsCofre();

        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("recompensa");
        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
    }


    /// <summary>
    /// Adds one more reward roll to the chest already on display. It neither finds the camera nor
    /// calls reset, so crc must already have been set by an earlier opener on this component, and
    /// the new entries join the existing ones. Its roll has no RGB branch: any roll at or above
    /// ProbKohins + ProbTokens gives track pieces.
    /// </summary>
    public void unlockCofreRecompensaExtra(bool activate = true)
    {
        if (activate == true)
        {
            crc.transform.parent.FindChild("Cofre Recompensa").gameObject.SetActive(true);
        }
        else
        {
            UserInfoManager.Instance.updateUnlockedItemsCofre();


            // Uses the cofreRecompensa thresholds and the same amounts as the main reward chest:
            // 100–475 kohins or 2–9 tokens.
            float cof = UnityEngine.Random.Range(0, 100);

            if (cof < cofreRecompensa.ProbKohins)
            {
                int nKohins = 100 + (25 * UnityEngine.Random.Range(0, 16));
                UserInfoManager.Instance.GetPlayerInfo().kohins += nKohins;
                crc.desbloqueables.Add("KOHINS", nKohins.ToString());
            }
            else if (cof < cofreRecompensa.ProbKohins + cofreRecompensa.ProbTokens)
            {
                int nTokens = 2 + UnityEngine.Random.Range(0, 8);
                crc.desbloqueables.Add("TOKENS", nTokens.ToString());
                UserInfoManager.Instance.GetPlayerInfo().tokens += nTokens;
            }
            else
            {
                // nCofreItem is not incremented, so the key uses whatever value earlier grants
                // left. tracksN is overwritten with this grant's piece count.
                int uTNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.unlockedTracksBasic.Count);
                int nValor = tracksPiecesAssignRecompensa(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksBasic[uTNum]).tier);
                addTrackPieces(UserInfoManager.Instance.unlockedTracksBasic[uTNum], nValor);
                crc.desbloqueables.Add(UserInfoManager.Instance.unlockedTracksBasic[uTNum] + nCofreItem, "TrackN");
                crc.desbloqueablesTier.Add(UserInfoManager.Instance.unlockedTracksBasic[uTNum] + nCofreItem, "BASIC");
                crc.tracksN = nValor;
            }


            UserInfoManager.Instance.updateUnlockedItemsCofre();

            UserInfoManager.Instance.CreateXML();
            UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("recompensa");
            SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
        }
    }


	/// <summary>
	/// claimCofreRegalo and unlockCofreRegaloWithVideo both forward to unlockCofreRegalo, so the
	/// gift chest rolls the same way however it is claimed.
	/// </summary>
	public void claimCofreRegalo()
	{
		unlockCofreRegalo ();
	}

	public void unlockCofreRegaloWithVideo()
	{
		unlockCofreRegalo ();	
	}
    /// <summary>
    /// Video variant. It gives the fixed 10-token gift and then disables the TimerCofre on the
    /// scene object named "BoxButton". That object must exist, or the GetComponent call on the null
    /// result throws.
    /// </summary>
    public void unlockCofreRegaloWithVideo2()
	{
        unlockCofreRegalo2();
        GameObject boxButton = (GameObject.Find("BoxButton"));
        TimerCofre boxButtonActions = boxButton.GetComponent<TimerCofre>();
        boxButtonActions.disable();
    }

    /// <summary>
    /// Gift chest. A roll below cofreRegalo.ProbKohins gives 100–475 kohins, and any other roll
    /// gives 2–9 tokens, so ProbKohins is the only threshold it reads.
    /// </summary>
    public void unlockCofreRegalo()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

		// Set before reset, as in the other openers. The camera reads this value alongside the
		// entries added below.
		crc.mode = "REGALO";

		reset();
		float cof =  UnityEngine.Random.Range (0, 100);
		if (cof < cofreRegalo.ProbKohins)
		{
			int nKohins = 100 + (25 * UnityEngine.Random.Range (0, 16));
			UserInfoManager.Instance.GetPlayerInfo().kohins += nKohins;
			crc.desbloqueables.Add ("KOHINS", nKohins.ToString());
		}
			else
			{
				int nTokens = 2 + UnityEngine.Random.Range(0, 8);
				crc.desbloqueables.Add ("TOKENS", nTokens.ToString());
				UserInfoManager.Instance.GetPlayerInfo().tokens += nTokens;
			}

		UserInfoManager.Instance.CreateXML ();
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("regalo");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);

    }

    /// <summary>
    /// Fixed gift of 10 tokens with no roll, under its own mode string "REGALO2" and its own
    /// analytics label.
    /// </summary>
    public void unlockCofreRegalo2()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

        crc.mode = "REGALO2";
        UserInfoManager.Instance.updateUnlockedItemsCofre();

        reset();
     
        // The fixed amount is added to the player's tokens and also shown as text in the entry
        // value.
        int nTokens = 10;
        crc.desbloqueables.Add("TOKENS", nTokens.ToString());
        UserInfoManager.Instance.GetPlayerInfo().tokens += nTokens;

        UserInfoManager.Instance.updateUnlockedItemsCofre();
        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("regalo2");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);

    }

	/// <summary>
	/// Quest reward chosen by the text in what. The first keyword found, checked in the order
	/// tokens, kohins, Draco, Stoner, Volans, decides the reward, and Contains is case-sensitive.
	/// Amounts are read from a fixed offset to the end of the string: 8 for tokens and kohins, 6
	/// for Draco, 7 for Stoner and Volans. If no keyword matches, nothing is granted, but saving,
	/// analytics and the achievement still run.
	/// </summary>
	public void unlockCofreQuest(string what)
	{
        WaitForSeconds wait = new WaitForSeconds(1.0f);
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();
		crc.mode = "QUEST";
		UserInfoManager.Instance.updateUnlockedItemsCofre ();
		reset();

		int n = 0;
		if (what.Contains("tokens")) {
			// The amount must start exactly at index 8. Substring throws when what is shorter than
			// that, and Convert.ToInt32 throws on text that is not a number.
			n = Convert.ToInt32(what.Substring(8, what.Length - 8));
			crc.desbloqueables.Add ("TOKENS", n.ToString ());
			UserInfoManager.Instance.GetPlayerInfo ().tokens += n;
		} else 
			if(what.Contains("kohins")) {
			// Same offset of 8 as the tokens case, with the amount added to kohins instead.
			n = Convert.ToInt32(what.Substring(8, what.Length - 8));
			crc.desbloqueables.Add ("KOHINS", n.ToString ());
			UserInfoManager.Instance.GetPlayerInfo ().kohins += n;
		}else
			if(what.Contains("Draco")) {
				// If ship "03" is not yet available, it is unlocked and shown with skin 0 and tier
				// "BASIC". If it is already owned, the number in what is paid out as kohins
				// instead.
				if (!UserInfoManager.Instance.GetNaveInfo ("03").avaliable) {
					int skin = 0;
					UserInfoManager.Instance.UnlockNave ("03");
					// "03" + skin concatenates to "030": the ship id followed by skin index 0.
					crc.desbloqueables.Add ("03" + skin, "Nave");
					crc.desbloqueablesTier.Add ("03" + skin, "BASIC");
				} else {
					n = Convert.ToInt32(what.Substring(6, what.Length - 6));
					crc.desbloqueables.Add ("KOHINS", n.ToString ());
					UserInfoManager.Instance.GetPlayerInfo ().kohins += n;
				}
		}else
			if(what.Contains("Stoner")) {
			// Same pattern as the Draco case, for ship "02", with the fallback amount read from
			// index 7.
			if (!UserInfoManager.Instance.GetNaveInfo ("02").avaliable) {
				int skin = 0;
				UserInfoManager.Instance.UnlockNave ("02");
				crc.desbloqueables.Add ("02" + skin, "Nave");
				crc.desbloqueablesTier.Add ("02" + skin, "BASIC");
			} else {
				n = Convert.ToInt32(what.Substring(7, what.Length - 7));
				crc.desbloqueables.Add ("KOHINS", n.ToString ());
				UserInfoManager.Instance.GetPlayerInfo ().kohins += n;
			}
		}else
            if (what.Contains("Volans"))
            {
                // Same pattern for ship "04", with the fallback amount read from index 7.
                if (!UserInfoManager.Instance.GetNaveInfo("04").avaliable)
                {
                    int skin = 0;
                    UserInfoManager.Instance.UnlockNave("04");
                    crc.desbloqueables.Add("04" + skin, "Nave");
                    crc.desbloqueablesTier.Add("04" + skin, "BASIC");
                }
                else
                {
                    n = Convert.ToInt32(what.Substring(7, what.Length - 7));
                    crc.desbloqueables.Add("KOHINS", n.ToString());
                    UserInfoManager.Instance.GetPlayerInfo().kohins += n;
                }
            }

        UserInfoManager.Instance.updateUnlockedItemsCofre();
        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("quest");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
    }

	/// <summary>
	/// Grants one basic or rare track, chosen by comparing a 0–99 roll with
	/// cofreConstructor.ProbBasic. Because bUpgradeLevel is false, an exhausted tier does not
	/// climb. unlockTrackCofre instead adds pieces to an owned track of the same tier, so the
	/// "special" maxLevel has no effect on these two calls.
	/// </summary>
	private void unlockCofreConstructorBorR(){
		float r = UnityEngine.Random.Range(0, 100);


		if (r < cofreConstructor.ProbBasic) {
			unlockTrackCofre ("basic",false, "special");
		} else {
			unlockTrackCofre ("rare",false, "special");
		}

	}

	/// <summary>
	/// Forwards to the Cofres component on the UserInfoManager GameObject rather than to this
	/// instance. That component's probability fields and nCofreItem are the ones used.
	/// </summary>
	public void claimCofreConstructor(){
		UserInfoManager.Instance.gameObject.GetComponent<Cofres> ().unlockCofreConstructor ();
	}

	/// <summary>
	/// Constructor chest: five track grants in a row, all drawn from the coin-priced lists because
	/// bOnlyKohins keeps its default of true. The first two start at special and may climb to
	/// mystic; the last three are basic or rare and never climb.
	/// </summary>
	public void unlockCofreConstructor(){
		crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

		crc.mode = "CONSTRUCTOR";

		reset();
		 
		UserInfoManager.Instance.updateUnlockedItemsCofre ();
        //En este cofre nos saldrán 5 circuitos (2 de themática mística y 3 de basic/rare/special)
		unlockTrackCofre ("special",true, "mystic");
		unlockTrackCofre ("special",true, "mystic");
		unlockCofreConstructorBorR();
		unlockCofreConstructorBorR();
		unlockCofreConstructorBorR();
        
        
		UserInfoManager.Instance.CreateXML ();
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("constructor");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);

    }

    /// <summary>
    /// Opens the full competitor chest only when some coin-priced ship or skin is still locked and
    /// the coin ship and skin lists together hold at least 2 entries. Otherwise it gives the
    /// 200-token consolation.
    /// </summary>
    public void claimCofreCompetitor()
    {
        if ((UserInfoManager.Instance.areAllUnlockedCoinsShipsUnlocked() == false) || (UserInfoManager.Instance.areAllUnlockedCoinsSkinsUnlocked() == false))
        {
            // The full chest makes two unlocks: one ship, then one ship or one skin.
            if (UserInfoManager.Instance.noUnlockedShipsKohins.Count + UserInfoManager.Instance.noUnlockedSkinsKohins.Count >= 2)
            {
                unlockCofreCompetidor();
            }
            else
            {
               unlockCofreCompetidorVacio();
            }
        }
        else
        {
            unlockCofreCompetidorVacio(); 
        }
    }

    /// <summary>
    /// Competitor chest. It always grants one ship of rare or special tier, then a second item: a
    /// ship when a roll is below ProbShip, otherwise a skin. Each item gets its own rare/special
    /// roll against ProbRare. All grants use upgrade mode and the coin-priced lists, so an
    /// exhausted tier climbs toward mystic.
    /// </summary>
    public void unlockCofreCompetidor()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

        crc.mode = "COMPETIDOR";

        reset();

        UserInfoManager.Instance.updateUnlockedItemsCofre();

        float r = UnityEngine.Random.Range(0, 100);
        // ProbRare sets the tier split both for this first ship and for the second item below.
        if (r < cofreCompetidor.ProbRare)
        {
            unlockNaveCofre("rare", true);
        }
        else
        {
            unlockNaveCofre("special", true);
        }

        float s = UnityEngine.Random.Range(0, 100);
        // ProbShip decides whether the second item is a ship or a skin.
        if (s < cofreCompetidor.ProbShip)
        {
            float t = UnityEngine.Random.Range(0, 100);
            if (t < cofreCompetidor.ProbRare)
            {
                unlockNaveCofre("rare", true);
            }
            else
            {
                unlockNaveCofre("special", true);
            }
        }
        else
        {

            float t = UnityEngine.Random.Range(0, 100);
            if (t < cofreCompetidor.ProbRare)
            {
                unlockSkinCofre("rare", true);
            }
            else
            {
                unlockSkinCofre("special", true);
            }
        }

		UserInfoManager.Instance.updateUnlockedItemsCofre ();
        UserInfoManager.Instance.CreateXML();
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("competidor");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
    }

    /// <summary>
    /// Consolation for the competitor chest: a flat 200 tokens under the same "COMPETIDOR" mode and
    /// analytics label. Here the amount is the entry key and "TOKENS" the value, the reverse of the
    /// random grants, which key on "TOKENS".
    /// </summary>
    public void unlockCofreCompetidorVacio()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

        crc.mode = "COMPETIDOR";

        reset();

        UserInfoManager.Instance.updateUnlockedItemsCofre();

        UserInfoManager.Instance.GetPlayerInfo().tokens += 200;
        crc.desbloqueables.Add("200", "TOKENS");

        UserInfoManager.Instance.updateUnlockedItemsCofre();
        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("competidor");
        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
    }

    /// <summary>
    /// isCosmicBoxWorth chooses between the full cosmic chest, run on the Cofres component of the
    /// UserInfoManager GameObject, and the 350-token consolation, run on this instance.
    /// </summary>
    public void claimCofreCosmico()
    {
        if (UserInfoManager.Instance.isCosmicBoxWorth() == true)
        {
            UserInfoManager.Instance.gameObject.GetComponent<Cofres>().unlockCofreCosmico();
        }
        else
        {
            unlockCofreCosmicoVacio();
        }
    }

    /// <summary>
    /// Cosmic chest. It grants, in order: one special or mystic ship, three mystic-capped tracks or
    /// fixed kohins, a slot, environment or asset reward, and a final 6000–10000 kohin bonus.
    /// Unlike the other chests, its ship and track grants pass false for the coins-only flag, so
    /// they draw from the full locked lists.
    /// </summary>
    public void unlockCofreCosmico()
	{
		crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

		crc.mode = "COSMIC";


		reset();



        UserInfoManager.Instance.updateUnlockedItemsCofre();

        float r = UnityEngine.Random.Range (0, 100);

        // A roll below ProbSpecialShip asks for a special ship, otherwise a mystic one. With
        // upgrade on, an empty special list climbs to mystic. An empty mystic list restarts at
        // basic while any ship is still locked, and otherwise gives a basic skin.
        if (r < cofreCosmico.ProbSpecialShip)
        {
            unlockNaveCofre("special", true, false);
        }
        else
        {
            unlockNaveCofre("mystic", true, false);
            
        }
        
        
		// When the stats have infiniteEditor set, each of the three track grants is replaced by
		// kohins: 1000, 2000 and 3000 in turn, 6000 in total.
		if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor){
			UserInfoManager.Instance.GetPlayerInfo().kohins += 1000;
			crc.desbloqueables.Add ("1000", "KOHINS");
		}else{
			// Each track call starts at special and may climb to mystic. Once every mystic track
			// is unlocked, it adds pieces to an owned mystic track instead.
			unlockTrackCofre ("special", true, "mystic", false);
		}

		if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor){
			UserInfoManager.Instance.GetPlayerInfo().kohins += 2000;
			crc.desbloqueables.Add ("2000", "KOHINS");
		}else{
			unlockTrackCofre ("special", true, "mystic", false);
		}

		if(UserInfoManager.Instance.GetStatsInfo().infiniteEditor){
			UserInfoManager.Instance.GetPlayerInfo().kohins += 3000;
			crc.desbloqueables.Add ("3000", "KOHINS");
		}else{
			unlockTrackCofre ("special", true, "mystic", false);
		}


		// The branch below ProbSlot tries slots before environments. The other branch tries
		// environments before slots. So ProbSlot only changes which of the two is preferred;
		// assets and the 1500-kohin payout come last in both.
		float s = UnityEngine.Random.Range (0, 100);
		// It tries slots first, then environments, then assets, and gives 1500 coins when no
		// asset is left.
		if (s < cofreCosmico.ProbSlot)
		{
			// A false result means no slot was unlocked, so an environment is tried next.
			if (UserInfoManager.Instance.UnlockFirstSlotAvaliable () == false) {
				if (UserInfoManager.Instance.UnlockFirstEnvironmentAvaliable () == false) {
					//Assets
					if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ()) {
						// Asset keys join the environment and asset counters as "env_asset". The
						// first attempt gives an asset or 1500 kohins. The second attempt adds
						// another asset only when it succeeds.
						crc.desbloqueables.Add (UserInfoManager.Instance.NumEnvUnlockedGraphic + "_" + UserInfoManager.Instance.NumAssetUnlockedGraphic, "Asset");
					} else {
						UserInfoManager.Instance.GetPlayerInfo ().kohins += 1500;
						crc.desbloqueables.Add ("1500", "KOHINS");
					}	
					if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ()) {
						crc.desbloqueables.Add (UserInfoManager.Instance.NumEnvUnlockedGraphic + "_" + UserInfoManager.Instance.NumAssetUnlockedGraphic, "Asset");

					}
				} else {
					// The environment entry holds only the nCofreItem suffix and the "Environment"
					// label; which environment was unlocked is not part of the entry.
					crc.desbloqueables.Add ("Environment" + nCofreItem, "Environment");
					nCofreItem++;
				}
			} else {
				//Unlock Slot
				crc.desbloqueables.Add ("Slot" + nCofreItem, "Slot");
				// After a successful slot, a second slot is attempted below, so this branch can
				// give two. Each takes the next suffix: with nCofreItem at 4, the keys are "Slot4"
				// and "Slot5".
				nCofreItem++;

				//Si puedo sacar dos, saco el otro
				if (UserInfoManager.Instance.UnlockFirstSlotAvaliable ()) {
					crc.desbloqueables.Add ("Slot" + nCofreItem, "Slot");
					nCofreItem++;
				}
			}
		}
		else
		{
			// Environment-first order, used for rolls at or above ProbSlot. Its fallbacks mirror
			// the slot branch, with slot and environment swapped.
			if (UserInfoManager.Instance.UnlockFirstEnvironmentAvaliable () == false) {
				if (UserInfoManager.Instance.UnlockFirstSlotAvaliable () == false) {
					
					//Assets
					if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ())
					{
							crc.desbloqueables.Add (UserInfoManager.Instance.NumEnvUnlockedGraphic + "_" + UserInfoManager.Instance.NumAssetUnlockedGraphic, "Asset");
					} 
					else 
					{
							UserInfoManager.Instance.GetPlayerInfo ().kohins += 1500;
							crc.desbloqueables.Add ("1500", "KOHINS");
					}	
					// Second asset attempt. It adds an entry only on success, so this path yields
					// an asset or 1500 kohins, plus possibly one more asset.
					if (UserInfoManager.Instance.UnlockFirstAssetAvaliable ()) 
					{
                        crc.desbloqueables.Add (UserInfoManager.Instance.NumEnvUnlockedGraphic + "_" + UserInfoManager.Instance.NumAssetUnlockedGraphic, "Asset");
                        


					}
				}else{
					
					// The slot is shown with the current suffix, and a second slot follows when
					// another can be unlocked.
					crc.desbloqueables.Add ("Slot" + nCofreItem, "Slot");
					nCofreItem++;

					//Si puedo sacar dos, saco el otro
					if (UserInfoManager.Instance.UnlockFirstSlotAvaliable ()) {
						crc.desbloqueables.Add ("Slot" + nCofreItem, "Slot");
						nCofreItem++;
					}
				}
			}else{
				crc.desbloqueables.Add ("Environment" + nCofreItem, "Environment");
				nCofreItem++;
			}
		}

        // Integer roll 0–99 compared with <=. Rolls 0–33 (34 outcomes) give 6000, 34–66 (33
        // outcomes) give 8000, and 67–99 (33 outcomes) give 10000.
        float d = UnityEngine.Random.Range (0, 100);
			if(d <= 33){
				UserInfoManager.Instance.GetPlayerInfo ().kohins += 6000;
				crc.desbloqueables.Add ("6000", "KOHINS");
			}else if(d<=66){
				UserInfoManager.Instance.GetPlayerInfo ().kohins += 8000;
				crc.desbloqueables.Add ("8000", "KOHINS");
			}else{
				UserInfoManager.Instance.GetPlayerInfo ().kohins += 10000;
				crc.desbloqueables.Add ("10000", "KOHINS");
			}

        UserInfoManager.Instance.updateUnlockedItemsCofre();

        UserInfoManager.Instance.CreateXML();
		UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("cosmico");

        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);

    }

    /// <summary>
    /// Consolation for the cosmic chest: a flat 350 tokens, keyed by amount like the competitor
    /// consolation, under the same "COSMIC" mode and analytics label.
    /// </summary>
    public void unlockCofreCosmicoVacio()
    {
        crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

        crc.mode = "COSMIC";


        reset();

        UserInfoManager.Instance.updateUnlockedItemsCofre();

        UserInfoManager.Instance.GetPlayerInfo().tokens += 350;
        crc.desbloqueables.Add("350", "TOKENS");

        UserInfoManager.Instance.updateUnlockedItemsCofre();
        UserInfoManager.Instance.CreateXML();
        UserInfoManager.Instance.GetComponent<UnityAnalyticsEvents>().unlockCofre("cosmico");
        SceneManager.Instance.socialPlay.UpdateAchievementProgress(SceneManager.Instance.socialPlay._CHESTOPEN_1, 1);
    }

	/// <summary>
	/// Unlocks a named ship directly with skin 0 under mode "UNLOCK". Its tier label comes from
	/// converting nave to an integer index into naveNames, so nave must be a numeric id such as
	/// "03". It does not call CreateXML, analytics or the achievement.
	/// </summary>
	public void unlockNaveRegalo(string nave)
	{
		crc = GameObject.Find("CameraRenderCofre").GetComponent<CameraRenderCofre>();

		crc.mode = "UNLOCK";

		reset();
		int skin = 0;
		UserInfoManager.Instance.UnlockNave(nave);
		crc.desbloqueables.Add (nave + skin, "Nave");
		// ToUpper turns the tier text into the upper-case labels the helpers use, for example
		// "rare" into "RARE".
		crc.desbloqueablesTier.Add (nave + skin, UserInfoManager.Instance.GetTierInfo (UserInfoManager.Instance.naveNames [Convert.ToInt32(nave)]).tier.ToUpper());
	}

    
	
	/// <summary>
	/// Unlocks one ship of the requested tier, from the coin-priced lists when bOnlyCoins is true
	/// and from the full lists otherwise. The four tier blocks are separate if statements, so when
	/// a tier's list is empty and bUpgradeLevel is true, rewriting tier lets the next block run in
	/// the same call. Example: "rare" with no rare ship left becomes "special", and if special is
	/// empty too it becomes "mystic".
	/// </summary>
	private void unlockNaveCofre(string tier, bool bUpgradeLevel, bool bOnlyCoins = true)
    {
        UserInfoManager.Instance.updateUnlockedItemsCofre();

        if (tier == "basic")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedShipsBasicKohins.Count == 0)
                {
                    // Without upgrade, an exhausted basic tier turns into a basic skin grant. That
                    // skin request has upgrade on, so it may still climb skin tiers.
                    if (bUpgradeLevel)
                    {
                        tier = "rare";
                    }
                    else
                    {

                        unlockSkinCofre("basic", true);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsBasicKohins.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsBasicKohins[uNum]);
                    // The display key is the ship id plus nCofreItem, with label "Nave" and this
                    // block's fixed tier label.
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsBasicKohins[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsBasicKohins[uNum] + nCofreItem, "BASIC");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedShipsBasic.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "rare";
                    }
                    else
                    {
                        // With bOnlyCoins false, the skin fallback also passes false, so it draws
                        // from the full skin lists.
                        unlockSkinCofre("basic", true, false);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsBasic.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsBasic[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsBasic[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsBasic[uNum] + nCofreItem, "BASIC");

                    nCofreItem++;
                }
            }
        }

        // Reached either from the caller's tier or from an exhausted basic tier with upgrade on.
        if (tier == "rare")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedShipsRareKohins.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "special";
                    }
                    else
                    {
                        unlockSkinCofre("basic", true);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsRareKohins.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsRareKohins[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsRareKohins[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsRareKohins[uNum] + nCofreItem, "RARE");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedShipsRare.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "special";
                    }
                    else
                    {
                        unlockSkinCofre("basic", true, false);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsRare.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsRare[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsRare[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsRare[uNum] + nCofreItem, "RARE");

                    nCofreItem++;
                }
            }
        }

        // Reached directly or after basic and rare were exhausted with upgrade on. An empty
        // special list with upgrade moves on to mystic.
        if (tier == "special")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedShipsSpecialKohins.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "mystic";
                    }
                    else
                    {
                        unlockSkinCofre("basic", true);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsSpecialKohins.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsSpecialKohins[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsSpecialKohins[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsSpecialKohins[uNum] + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedShipsSpecial.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "mystic";
                    }
                    else
                    {
                        unlockSkinCofre("basic", true, false);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsSpecial.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsSpecial[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsSpecial[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsSpecial[uNum] + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
            }
        }

        // Mystic is the top tier. When its list is empty, the search restarts at basic with the
        // same flags if any coin ship is still locked; otherwise a basic skin is given.
        if (tier == "mystic")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedShipsMysticKohins.Count == 0)
                {
                    if (UserInfoManager.Instance.noUnlockedShipsKohins.Count > 0)
                    {
                        unlockNaveCofre("basic", bUpgradeLevel, bOnlyCoins);
                    }
                    else
                    {
                        unlockSkinCofre("basic", true);

                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsMysticKohins.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsMysticKohins[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsMysticKohins[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsMysticKohins[uNum] + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedShipsMystic.Count == 0)
                {
                    // Same restart rule for the full lists, checked against noUnlockedShips
                    // instead of the coin-only list.
                    if (UserInfoManager.Instance.noUnlockedShips.Count > 0)
                    {
                        unlockNaveCofre("basic", bUpgradeLevel, bOnlyCoins);
                    }
                    else
                    {
                        unlockSkinCofre("basic", true, false);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedShipsMystic.Count);
                    UserInfoManager.Instance.UnlockNave(UserInfoManager.Instance.noUnlockedShipsMystic[uNum]);
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedShipsMystic[uNum] + nCofreItem, "Nave");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedShipsMystic[uNum] + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
            }
        }
        UserInfoManager.Instance.updateUnlockedItemsCofre();
    }

    /// <summary>
    /// Skin counterpart of unlockNaveCofre, with the same tier cascade and the same choice between
    /// coin and full lists. Differences: an exhausted tier without upgrade grants nothing, and an
    /// exhausted mystic tier restarts at basic only while some skin remains locked. Skin names are
    /// split by position into two type characters and one color digit.
    /// </summary>
    private void unlockSkinCofre(string tier, bool bUpgradeLevel, bool bOnlyCoins = true)
    {
        UserInfoManager.Instance.updateUnlockedItemsCofre();

        if (tier == "basic")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedSkinsBasicKohins.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "rare";
                    }
                }
                else
                {
                    // Example with a name "AB3": type "AB" and color 3 go to UnlockSkin, and with
                    // nCofreItem at 1 the display key is "31".
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsBasicKohins.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    // desbloqueables2 stores the skin type under the same key, because the key
                    // itself holds only the color digit and the suffix. All three collections must
                    // receive the identical key.
                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsBasicKohins[uNum].Substring(2, 1) + nCofreItem, "BASIC");

                    nCofreItem++;
                }
            }
            else
            {


                if (UserInfoManager.Instance.noUnlockedSkinsBasic.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "rare";
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsBasic.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsBasic[uNum].Substring(2, 1) + nCofreItem, "BASIC");

                    nCofreItem++;
                }
            }
        }

        // Reached directly or from an exhausted basic tier with upgrade on. With upgrade off, an
        // empty rare list ends the call with no entry.
        if (tier == "rare")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedSkinsRareKohins.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "special";
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsRareKohins.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsRareKohins[uNum].Substring(2, 1) + nCofreItem, "RARE");

                    nCofreItem++;
                }
            }
            else
            {

                if (UserInfoManager.Instance.noUnlockedSkinsRare.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "special";
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsRare.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsRare[uNum].Substring(2, 1) + nCofreItem, "RARE");

                    nCofreItem++;
                }
            }
        }

        if (tier == "special")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedSkinsSpecialKohins.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "mystic";
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsSpecialKohins.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsSpecialKohins[uNum].Substring(2, 1) + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedSkinsSpecial.Count == 0)
                {
                    if (bUpgradeLevel)
                    {
                        tier = "mystic";
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsSpecial.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsSpecial[uNum].Substring(2, 1) + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
            }
           
        }

        if (tier == "mystic")
        {
            if (bOnlyCoins == true)
            {
                if (UserInfoManager.Instance.noUnlockedSkinsMysticKohins.Count == 0)
                {
                    // If the overall coin skin list is also empty, nothing is added to the camera.
                    if (UserInfoManager.Instance.noUnlockedSkinsKohins.Count > 0)
                    {
                        unlockSkinCofre("basic", bUpgradeLevel, bOnlyCoins);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsMysticKohins.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsMysticKohins[uNum].Substring(2, 1) + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
            }
            else
            {
                if (UserInfoManager.Instance.noUnlockedSkinsMystic.Count == 0)
                {
                    // Same rule for the full lists: the restart happens only when noUnlockedSkins
                    // still has entries.
                    if (UserInfoManager.Instance.noUnlockedSkins.Count > 0)
                    {
                        unlockSkinCofre("basic", bUpgradeLevel, bOnlyCoins);
                    }
                }
                else
                {
                    int uNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.noUnlockedSkinsMystic.Count);
                    string typeNewSkin = UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(0, 2);
                    string colorNewSkin = UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(2, 1);
                    UserInfoManager.Instance.UnlockSkin(typeNewSkin, Convert.ToInt32(colorNewSkin));

                    crc.desbloqueables2.Add(UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(2, 1) + nCofreItem, UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(0, 2));
                    crc.desbloqueables.Add(UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(2, 1) + nCofreItem, "Skin");
                    crc.desbloqueablesTier.Add(UserInfoManager.Instance.noUnlockedSkinsMystic[uNum].Substring(2, 1) + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
            }
        }
        UserInfoManager.Instance.updateUnlockedItemsCofre();
    }
	

	/// <summary>
	/// Grants one track of the given tier. A locked track is unlocked and given 2 pieces, labelled
	/// "Track". When the tier has no locked track left, the tier climbs if bUpgradeLevel is true
	/// and the tier is below maxLevel. Otherwise pieces go to a random track of that tier the
	/// player already owns, labelled "TrackN". As in the ship helper, the separate ifs let a
	/// climbed tier run within the same call.
	/// </summary>
	private void unlockTrackCofre(string tier, bool bUpgradeLevel, string maxLevel = "basic", bool bOnlyKohins = true)
	{
		UserInfoManager.Instance.updateUnlockedItemsCofre ();

		if (tier == "basic")
		{
			if (bOnlyKohins == true)
			{
				if (UserInfoManager.Instance.noUnlockedTracksBasicKohins.Count == 0)
				{
					// maxLevel caps the climb. With maxLevel "mystic", an exhausted special list
					// moves to mystic. With maxLevel "special", it stops at special and gives
					// pieces.
					if (bUpgradeLevel && maxLevel != "basic")
					{
						tier = "rare";
					}else
					{
						// Random.Range(0, 0) returns 0, and indexing an empty list then throws, so
						// this fallback needs at least one unlocked basic track.
						int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksBasic.Count);
						// The piece count follows the tier GetTierInfo reports for the chosen
						// track, not this block's tier string: 9 basic, 6 rare, 4 special, 2
						// otherwise.
						int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksBasic[uTNum]).tier);
						addTrackPieces (UserInfoManager.Instance.unlockedTracksBasic [uTNum], nValor);
						crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksBasic [uTNum] + nCofreItem, "TrackN");
						crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksBasic [uTNum] + nCofreItem, "BASIC");

                        nCofreItem++;
                    }
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksBasicKohins.Count);
					// A newly unlocked track also receives a fixed 2 pieces.
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksBasicKohins [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksBasicKohins [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksBasicKohins [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksBasicKohins [uTNum] + nCofreItem, "BASIC");

                    nCofreItem++;
                }
			}
			else
			{
				if (UserInfoManager.Instance.noUnlockedTracksBasic.Count == 0)
				{
					if (bUpgradeLevel && maxLevel != "basic")
					{
						tier = "rare";
					}else
					{
						int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksBasic.Count);
						int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksBasic[uTNum]).tier);
						addTrackPieces (UserInfoManager.Instance.unlockedTracksBasic [uTNum], nValor);
						crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksBasic [uTNum] + nCofreItem, "TrackN");
						crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksBasic [uTNum] + nCofreItem, "BASIC");

						nCofreItem++;
					}
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksBasic.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksBasic [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksBasic [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksBasic [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksBasic [uTNum] + nCofreItem, "BASIC");

                    nCofreItem++;
                }
			}
		}

		// Reached directly or from basic after a climb. It climbs on to special only when maxLevel
		// is not "rare".
		if (tier == "rare")
		{
			if (bOnlyKohins == true)
			{
				if (UserInfoManager.Instance.noUnlockedTracksRareKohins.Count == 0)
				{
					if (bUpgradeLevel && maxLevel != "rare")
					{
						tier = "special";
					}else
					{
						int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksRare.Count);
						int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksRare[uTNum]).tier);
						addTrackPieces (UserInfoManager.Instance.unlockedTracksRare [uTNum], nValor);
						crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksRare [uTNum] + nCofreItem, "TrackN");
						crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksRare [uTNum] + nCofreItem, "RARE");

                        nCofreItem++;
                        nCofreItem++;
                    }
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksRareKohins.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksRareKohins [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksRareKohins [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksRareKohins [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksRareKohins [uTNum] + nCofreItem, "RARE");

                    nCofreItem++;
                }
			}
			else
			{
				if (UserInfoManager.Instance.noUnlockedTracksRare.Count == 0)
				{
					if (bUpgradeLevel && maxLevel != "rare")
					{
						tier = "special";
					}else
					{
						int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksRare.Count);
						int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksRare[uTNum]).tier);
						addTrackPieces (UserInfoManager.Instance.unlockedTracksRare [uTNum], nValor);
						crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksRare [uTNum] + nCofreItem, "TrackN");
						crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksRare [uTNum] + nCofreItem, "RARE");

						nCofreItem++;
					}
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksRare.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksRare [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksRare [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksRare [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksRare [uTNum] + nCofreItem, "RARE");

                    nCofreItem++;
                }
			}
		}

		if (tier == "special")
		{
			if (bOnlyKohins == true)
			{
				if (UserInfoManager.Instance.noUnlockedTracksSpecialKohins.Count == 0)
				{
					if (bUpgradeLevel && maxLevel != "special")
					{
						tier = "mystic";
					}
                    else
                    {
                        // Reached when special is the cap or no climb was asked for. Pieces go to
                        // an owned special track.
                        int uTNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.unlockedTracksSpecial.Count);
                        int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksSpecial[uTNum]).tier);
                        addTrackPieces(UserInfoManager.Instance.unlockedTracksSpecial[uTNum], nValor);
                        crc.desbloqueables.Add(UserInfoManager.Instance.unlockedTracksSpecial[uTNum] + nCofreItem, "TrackN");
                        crc.desbloqueablesTier.Add(UserInfoManager.Instance.unlockedTracksSpecial[uTNum] + nCofreItem, "SPECIAL");

                        nCofreItem++;
                    }
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksSpecialKohins.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksSpecialKohins [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksSpecialKohins [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksSpecialKohins [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksSpecialKohins [uTNum] + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
			}
			else
			{
				if (UserInfoManager.Instance.noUnlockedTracksSpecial.Count == 0)
				{
					if (bUpgradeLevel && maxLevel != "special")
					{
						tier = "mystic";
					}
                    else
                    {
                        int uTNum = UnityEngine.Random.Range(0, UserInfoManager.Instance.unlockedTracksSpecial.Count);
                        int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksSpecial[uTNum]).tier);
                        addTrackPieces(UserInfoManager.Instance.unlockedTracksSpecial[uTNum], nValor);
                        crc.desbloqueables.Add(UserInfoManager.Instance.unlockedTracksSpecial[uTNum] + nCofreItem, "TrackN");
                        crc.desbloqueablesTier.Add(UserInfoManager.Instance.unlockedTracksSpecial[uTNum] + nCofreItem, "SPECIAL");

                        nCofreItem++;
                    }
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksSpecial.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksSpecial [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksSpecial [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksSpecial [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksSpecial [uTNum] + nCofreItem, "SPECIAL");

                    nCofreItem++;
                }
			}
		}

		if (tier == "mystic")
		{
			if (bOnlyKohins == true)
			{
				// Mystic never climbs. With no locked mystic track left, pieces go to a random
				// owned mystic track, so at least one must exist.
				if (UserInfoManager.Instance.noUnlockedTracksMysticKohins.Count == 0)
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksMystic.Count);
					int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksMystic[uTNum]).tier);
					addTrackPieces (UserInfoManager.Instance.unlockedTracksMystic [uTNum], nValor);
					crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksMystic [uTNum] + nCofreItem, "TrackN");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksMystic [uTNum] + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksMysticKohins.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksMysticKohins [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksMysticKohins [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksMysticKohins [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksMysticKohins [uTNum] + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
			}
			else
			{
				if (UserInfoManager.Instance.noUnlockedTracksMystic.Count == 0)
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.unlockedTracksMystic.Count);
					int nValor = tracksPiecesAssign(UserInfoManager.Instance.GetTierInfo(UserInfoManager.Instance.unlockedTracksMystic[uTNum]).tier);
					addTrackPieces (UserInfoManager.Instance.unlockedTracksMystic [uTNum], nValor);
					crc.desbloqueables.Add (UserInfoManager.Instance.unlockedTracksMystic [uTNum] + nCofreItem, "TrackN");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.unlockedTracksMystic [uTNum] + nCofreItem, "MYSTIC");

					nCofreItem++;
				}
				else
				{
					int uTNum = UnityEngine.Random.Range (0, UserInfoManager.Instance.noUnlockedTracksMystic.Count);
					unlockTrack (UserInfoManager.Instance.noUnlockedTracksMystic [uTNum]);
					addTrackPieces( UserInfoManager.Instance.noUnlockedTracksMystic [uTNum], 2);
					crc.desbloqueables.Add (UserInfoManager.Instance.noUnlockedTracksMystic [uTNum] + nCofreItem, "Track");
					crc.desbloqueablesTier.Add (UserInfoManager.Instance.noUnlockedTracksMystic [uTNum] + nCofreItem, "MYSTIC");

                    nCofreItem++;
                }
			}
		}
		UserInfoManager.Instance.updateUnlockedItemsCofre ();
	}

	/// <summary>
	/// Pieces added when a chest tops up an owned track, with more for lower tiers: basic 9, rare
	/// 6, special 4. Mystic or any other string, including differently cased text such as "Basic",
	/// gets 2.
	/// </summary>
	private int tracksPiecesAssign(string tier){
		if (tier == "basic") {
			return 9;
		} else if (tier == "rare") {
			return 6;
		} else if (tier == "special") {
			return 4;
		} else  {
			return 2;
		} 
    }

    /// <summary>
    /// Smaller piece counts for reward chests. Range(4, 6) is the int overload with an exclusive
    /// maximum, so a basic track gets 4 or 5; rare gets 3, special 2 and anything else 1.
    /// </summary>
    private int tracksPiecesAssignRecompensa(string tier)
    {
        if (tier == "basic")
        {
            return UnityEngine.Random.Range(4, 6);
        }
        else if (tier == "rare")
        {
            return 3;
        }
        else if (tier == "special")
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }


    /// <summary>
    /// Adds num to the num field of the TracksInfoClass object that GetTrack returns for this name.
    /// </summary>
    private void addTrackPieces(string nameTrack ,int num){
		TracksInfoClass tI = UserInfoManager.Instance.GetTrack(nameTrack);
		tI.num += num;
	}

	/// <summary>
	/// Marks the track available through UpdateTrackAvaliable. The piece grant is a separate
	/// addTrackPieces call made by the caller.
	/// </summary>
	private void unlockTrack(string nameTrack){
		UserInfoManager.Instance.UpdateTrackAvaliable (nameTrack,true);
	}

	/// <summary>
	/// Called by each opener that rolls rewards, but not by unlockCofreRecompensaExtra. It zeroes
	/// the key suffix and calls crc.reset, so crc must be assigned first.
	/// </summary>
	private void reset(){
        nCofreItem = 0;
        crc.reset();
    }

    void Update()
    {
    }
}
