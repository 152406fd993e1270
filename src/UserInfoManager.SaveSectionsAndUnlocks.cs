/*
 * Builds the save file's XML fragments, seeds the starting unlocks, sorts every track, ship, skin
 * and two-character skin variant into unlocked and locked lists, and answers questions about those
 * lists and the player's progress. The write methods each return two-tab-indented text taken from
 * the manager's info objects and dictionaries. updateUnlockedItemsCofre fills the lists that the
 * areAllAvaliable... and coin checks count, so it must run before they are read. The slot and
 * environment checks read the dictionaries directly instead. checkUnlock and the video methods
 * change state from level progress or rewards, and the video methods then call CreateXML to write
 * it out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Path = System.IO.Path;

public partial class UserInfoManager : MonoBehaviour 
{
	/// <summary>
	/// Returns one line: two tabs, a single self-closing player element with every playerInfo field
	/// as an attribute, then CRLF. Flags such as bUnlockEditor are bools, so they are written as
	/// "True" or "False". dailyMedals is read through GetPlayerInfo() instead of the playerInfo
	/// field.
	/// </summary>
	private string writePlayer()
	{  
		string playerString = string.Empty;

		playerString +="\t";
        playerString +="\t";
		// Attribute names here are what the save file holds. Renaming one changes the file format,
		// and numCosmoramaWins is written under numGoldCosmoramaWins. Values are inserted as their
		// ToString text; the name is escaped for XML.
		playerString += "<player name=\""+System.Security.SecurityElement.Escape(playerInfo.name)+"\" kohins=\""+playerInfo.kohins+"\" tokens=\""+playerInfo.tokens+"\" exp=\""+playerInfo.exp+"\" level=\""+playerInfo.level+"\" numDailyAward=\""+playerInfo.numDailyAwards+
            "\" dateDailyAward=\""+playerInfo.dateLastDailyAward.ToString()+"\" superDailyAward=\""+playerInfo.superDailyAward+
            "\" dateEnergy=\""+playerInfo.dateLastEnergy+"\" energy=\""+playerInfo.energy+"\" bUnlockEditor=\""+playerInfo.bUnlockEditor+"\" bUnlockDaily=\""+playerInfo.bUnlockDaily+
            "\" bUnlockWeekly=\""+playerInfo.bUnlockWeekly+"\" bUnlockOnline=\""+playerInfo.bUnlockOnline+ 
            "\" bTutorial1=\""+playerInfo.bTutorial1 +"\" bTutorial2=\""+playerInfo.bTutorial2 +"\" bTutorialEditor=\""+playerInfo.bTutorialEditor +
            "\" musicVolume=\"" + playerInfo.musicVolume + "\" sfxVolume=\"" + playerInfo.sfxVolume +
            "\" mute=\"" + playerInfo.mute + "\" muteSFX=\"" + playerInfo.muteSFX +
			"\" levelSelected=\"" + playerInfo.levelSelected + "\" environmentSelected=\"" + playerInfo.environmentSelected +
            "\" numGoldCosmoramaWins=\"" + playerInfo.numCosmoramaWins +
            "\" dailyMedals=\"" + GetPlayerInfo().numDailyMedals +
            "\" dateDailyChallenge=\"" + playerInfo.dateLastDailyChallengeUpdate + "\" dailyChallengeCompleted=\"" + playerInfo.lastDailyChallengeCompleted +
			"\"/>\r\n";

        return playerString;
	}

    /// <summary>
    /// Writes four self-closing elements, each on its own CRLF-ended line. Each element carries a
    /// single attribute with the same name as the element.
    /// </summary>
    private string writeStats()
    {
        string statsString = string.Empty;
        statsString += "\t";
        statsString += "\t";
        statsString += "<unlimitedEditor unlimitedEditor=\"" + statsInfo.infiniteEditor + "\"/>\r\n";
        statsString += "\t";
        statsString += "\t";
        statsString += "<packNaves packNaves=\"" + statsInfo.packNaves + "\"/>\r\n";
        statsString += "\t";
        statsString += "\t";
        statsString += "<unlimitedEnergy unlimitedEnergy=\"" + statsInfo.infiniteEnergy + "\"/>\r\n";
        statsString += "\t";
        statsString += "\t";
        statsString += "<packNaves2 packNaves2=\"" + statsInfo.packNaves2 + "\"/>\r\n";
        return statsString;
    }

    /// <summary>
    /// Writes three elements. The Facebook one holds two values and the other two hold one each.
    /// isRateApp is converted with ToString; the rest are converted by string concatenation.
    /// </summary>
    private string writePromoInfo()
    {
        string promoInfoString = string.Empty;
        promoInfoString += "\t";
        promoInfoString += "\t";
        promoInfoString += "<facebookPromo lastPromoKey=\"" + promoInfo.lastFbPromoKey + "\" lastNotification=\"" + promoInfo.lastFbNotification + "\"/>\r\n";
        promoInfoString += "\t";
        promoInfoString += "\t";
        promoInfoString += "<crossPromo lastPromoKey=\"" + promoInfo.lastCrossPromoKey + "\"/>\r\n";
        promoInfoString += "\t";
        promoInfoString += "\t";
        promoInfoString += "<rateApp ratedApp=\"" + promoInfo.isRateApp.ToString() + "\"/>\r\n";
        return promoInfoString;
    }

    /// <summary>
    /// Writes one nave element per navesInfo value, in the order the dictionary enumerates them.
    /// Each holds its skin elements nested one tab deeper. A ship with no skins still gets an open
    /// and a close tag.
    /// </summary>
    private string writeNaves()
    {
        string returnString = string.Empty;
        foreach (NavesInfoClass nicT in navesInfo.Values)
        {
            returnString += "\t";
            returnString += "\t";
            returnString += "<nave id=\"" + nicT.id + "\" avaliable=\"" + nicT.avaliable + "\">\r\n";
            for (int j = 0; j < nicT.skins.Count; j++)
            {
                returnString += "\t";
                returnString += "\t";
                returnString += "\t";
                returnString += "<skin id=\"" + nicT.skins[j].id + "\" avaliable=\"" + nicT.skins[j].avaliable + "\"/>\r\n";
            }
            returnString += "\t";
            returnString += "\t";
            // The closing tag ends with a bare "\n", while every line inside the element ends with
            // "\r\n".
            returnString += "</nave>";
            returnString += "\n";

        }
        return returnString;
    }

    /// <summary>
    /// Same layout as writeNaves, with environment elements wrapping their asset elements. The
    /// asset elements are written in list order.
    /// </summary>
    private string writeEnvironments()
    {
        string returnString = string.Empty;
        foreach (EnvironmentsInfoClass eicT in environmentsInfo.Values)
        {
            returnString += "\t";
            returnString += "\t";
            returnString += "<environment id=\"" + eicT.id + "\" avaliable=\"" + eicT.avaliable + "\">\r\n";
            for (int j = 0; j < eicT.assets.Count; j++)
            {
                returnString += "\t";
                returnString += "\t";
                returnString += "\t";
                returnString += "<asset id=\"" + eicT.assets[j].id + "\" avaliable=\"" + eicT.assets[j].avaliable + "\"/>\r\n";
            }
            returnString += "\t";
            returnString += "\t";
            returnString += "</environment>";
            returnString += "\n";

        }
        return returnString;
    }

    /// <summary>
    /// Seeds a new profile with its starting content. Ship "00", slot "0", environment "0" and ten
    /// basic tracks are available; everything else listed here is locked.
    /// </summary>
    private void StartBaseStats()
    {
        // The 35 ids pair by index with the 35 flags below. "0" through "4" are single-character
        // ids; the rest are two-character ids whose first digit matches one of them.
        string[] idsNaveBriefing = 
            { 
            "0", "1", "2", "3", "4",   
            "00","01", "02", "03", "04", "05", 
            "10", "11", "12", "13", "14", "15", 
            "20", "21", "22", "23", "24", "25",
            "30", "31", "32", "33", "34", "35",
            "40","41", "42", "43", "44", "45"};

        // The true entries fall at "0", "00", "10", "20", "30" and "40", the first id of each row.
        // These same two arrays are passed to every ship.
        bool[] availableNaveBriefing = 
            {   
                true, false, false, false, false, 
                true, false,  false, false, false, false, 
                true, false,  false, false, false, false,
                true,  false, false, false, false, false,
                true,  false, false, false, false, false,
                true, false,  false, false, false, false,
            };

        // Ships "00" through "09" are listed, and only "00" starts available.
        UpdateNave("00", true,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("01", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("02", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("03", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("04", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("05", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("06", false, idsNaveBriefing, availableNaveBriefing);
        UpdateNave("07", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("08", false,idsNaveBriefing, availableNaveBriefing );
        UpdateNave("09", false, idsNaveBriefing, availableNaveBriefing);

        // Slots "0" through "19" are created; only "0" starts open.
        UpdateSlot("0", true);
        UpdateSlot("1", false);
        UpdateSlot("2", false);
        UpdateSlot("3", false);
        UpdateSlot("4", false);
        UpdateSlot("5", false);
        UpdateSlot("6", false);
        UpdateSlot("7", false);
        UpdateSlot("8", false);
        UpdateSlot("9", false);
        UpdateSlot("10", false);
        UpdateSlot("11", false);
        UpdateSlot("12", false);
        UpdateSlot("13", false);
        UpdateSlot("14", false);
        UpdateSlot("15", false);
        UpdateSlot("16", false);
        UpdateSlot("17", false);
        UpdateSlot("18", false);
        UpdateSlot("19", false);


        string[] envIds = new string[10];
        bool[] envAvailable = new bool[10];
        // Produces ids "0" to "9" with only index 0 set to true.
        for (int i = 0; i < 10; i++)
        {
            if (i == 0) envAvailable[i] = true;
            else envAvailable[i] = false;
            envIds[i] = i.ToString();
        }
        // The same ten-entry arrays go to environments "0" to "4", and only environment "0" starts
        // available.
        UpdateEnvironment("0",true,envIds,envAvailable);
        UpdateEnvironment("1", false, envIds, envAvailable);
        UpdateEnvironment("2", false, envIds, envAvailable);
        UpdateEnvironment("3", false, envIds, envAvailable);
        UpdateEnvironment("4", false, envIds, envAvailable);

        //BASIC TRACKS
        UpdateTrack("t_r_l4_meta", true, 1);
        // Every basic track starts available. The third argument varies per track: 1 for these
        // two, 10, 6 or 8 for the others.
        UpdateTrack("t_r_l6_salida", true, 1);
        UpdateTrack("t_r_l1_a", true, 10);
        UpdateTrack("t_r_l2_a", true, 10);
        UpdateTrack("t_r_l3_d1_a", true, 6);
        UpdateTrack("t_r_l3_u1_a", true, 6);
        UpdateTrack("t_c_l90_m_a", true, 8);
        UpdateTrack("t_c_r90_m_a", true, 8);
        UpdateTrack("t_c_r90_l_a", true, 8);
        UpdateTrack("t_c_l90_l_a", true, 8);
    }

    /// <summary>
    /// Rebuilds every chest list from scratch. dalremexTracks is refreshed first so those tracks
    /// are left out. The reset then clears the old lists, so repeated calls do not pile up entries.
    /// </summary>
    public void updateUnlockedItemsCofre(){

        // Must run before the loop, which reads dalremexTracks to skip those tracks.
        setDalremexTracks(); //Actualiza tracks propiedad de Dalremex, para saber q n mostrar en Cofres

        // Replaces every list with an empty one, so the Contains checks below only guard against
        // repeats within this pass.
        resetUnlockedItemsCofre(); //Resetear todas las listas que almacenan info de Items Desbloqueados/bloqueados
        
        // A track is sorted only if tierInfo has an entry under its id and it is not in
        // dalremexTracks. A tier string other than the four below still lands in unlockedTracks or
        // noUnlockedTracks, but in no tier list.
        foreach (TracksInfoClass t in tracksInfo.Values)
        {
            bool foundTier = tierInfo.ContainsKey(t.id);

            //Agregar Circuitos a respectivas listas:
            if (tracksInfo.ContainsKey(t.id) && foundTier){
            
                if (!dalremexTracks.Contains(t.id)){
                
                    if(t.avaliable){
                        if(!unlockedTracks.Contains(t.id)){
                            unlockedTracks.Add(t.id);

                            // Tier names are compared exactly, so "Basic" would match none of
                            // these lists. Unlocked tracks have no coin-priced list; only locked
                            // ones do.
                            if(tierInfo[t.id].tier == "basic"){if(!unlockedTracksBasic.Contains(t.id)){unlockedTracksBasic.Add(t.id);}}
                            if(tierInfo[t.id].tier == "rare"){if(!unlockedTracksRare.Contains(t.id)){unlockedTracksRare.Add(t.id);}}
                            if(tierInfo[t.id].tier == "special"){if(!unlockedTracksSpecial.Contains(t.id)){unlockedTracksSpecial.Add(t.id);}}
                            if(tierInfo[t.id].tier == "mystic"){if(!unlockedTracksMystic.Contains(t.id)){unlockedTracksMystic.Add(t.id);}}

                        }
                    }else{
                        if(!noUnlockedTracks.Contains(t.id)){
                            noUnlockedTracks.Add(t.id);

                            if(tierInfo[t.id].tier == "basic") {
                                // The locked coin lists take only tracks whose priceType is
                                // exactly "kohins". Tracks of that tier with any other priceType
                                // still go into the plain tier list.
                                if(tierInfo[t.id].priceType == "kohins" && !noUnlockedTracksBasicKohins.Contains(t.id)){
                                    noUnlockedTracksBasicKohins.Add(t.id);
                                }
                                if(!noUnlockedTracksBasic.Contains(t.id)){
                                    noUnlockedTracksBasic.Add(t.id);
                                }
                            }
                            if(tierInfo[t.id].tier == "rare") {
                                if(tierInfo[t.id].priceType == "kohins" && !noUnlockedTracksRareKohins.Contains(t.id)){
                                    noUnlockedTracksRareKohins.Add(t.id);
                                }
                                if(!noUnlockedTracksRare.Contains(t.id)){
                                    noUnlockedTracksRare.Add(t.id);
                                }
                            }
                            if(tierInfo[t.id].tier == "special")
                            {
                                if(tierInfo[t.id].priceType == "kohins" && !noUnlockedTracksSpecialKohins.Contains(t.id)){
                                    noUnlockedTracksSpecialKohins.Add(t.id);
                                }
                                if(!noUnlockedTracksSpecial.Contains(t.id)){
                                    noUnlockedTracksSpecial.Add(t.id);
                                } 
                            }
                            if(tierInfo[t.id].tier == "mystic"){
                                if(tierInfo[t.id].priceType == "kohins" && !noUnlockedTracksMysticKohins.Contains(t.id)){
                                    noUnlockedTracksMysticKohins.Add(t.id);
                                }
                                if(!noUnlockedTracksMystic.Contains(t.id)){
                                    noUnlockedTracksMystic.Add(t.id);
                                }
                            }
                            
                        }
                    }
                }
            }


        }

        //Agregar skins/nave a sus respectivas listas (unlocked/locked)
        foreach (NavesInfoClass ni in navesInfo.Values)
        {

            // The ship's tier key is its name, found by turning the id into an index; for example,
            // "03" becomes 3 and reads naveNames[3]. An id that does not parse as a number, or
            // that indexes past naveNames, throws and stops the whole rebuild.
            bool foundTier = tierInfo.ContainsKey(naveNames[Convert.ToInt32(ni.id)]);

            if(navesInfo.ContainsKey(ni.id) && foundTier) {

                if(ni.avaliable)
                {
                    if (!unlockedShips.Contains(ni.id))
                    {
                        unlockedShips.Add(ni.id);
                        if (tierInfo[naveNames[Convert.ToInt32(ni.id)]].priceType == "kohins")
                        {
                            unlockedShipsKohins.Add(ni.id);
                        }
                    }
                    foreach(SkinInfoClass sic in ni.skins){
                        // A skin's tier key is the ship name followed by the skin id. List entries
                        // are the ship id followed by the skin id, so ship "02" with skin "1" is
                        // entered as "021". Skin ids starting with "4" are skipped.
                        if (tierInfo.ContainsKey(naveNames[Convert.ToInt32(ni.id)] + sic.id) && sic.id.Substring(0, 1) != "4")
                        {
                            if (sic.avaliable)
                            {
                                // One-character ids are whole skins. Two-character ids are
                                // variants whose first character names their base skin; they go
                                // into the RGB lists.
                                if (sic.id.Length == 1)
                                {
                                    string navename = naveNames[Convert.ToInt32(ni.id)];
                                    if (!unlockedSkins.Contains(ni.id + sic.id))
                                    {
                                        unlockedSkins.Add(ni.id + sic.id);
                                        if (tierInfo[navename + sic.id].priceType == "kohins" && !unlockedSkinsKohins.Contains(ni.id + sic.id))
                                        {
                                            unlockedSkinsKohins.Add(ni.id + sic.id);
                                        }
                                    }
                                }
                                else
                                {
                                    string skinSid = ni.id + sic.id;
                                    // Dropping the last character leaves the base skin's entry.
                                    // For ship "02" and variant "12", "0212" becomes "021". The
                                    // variant counts only if "021" is already in unlockedSkins, so
                                    // in ni.skins the base skin must come before its variants.
                                    skinSid = skinSid.Substring(0, skinSid.Length - 1);
                                    string rgbS = sic.id.Substring(0, 1);
                                    // The second character must be a digit, or Convert throws.
                                    // Variants whose first character is "3", or whose second digit
                                    // is 4 or more, are never listed.
                                    int rd = Convert.ToInt32(sic.id.Substring(1, 1));
                                    if (unlockedSkins.Contains(skinSid) && rgbS != "3" && rd < 4
                                      && !unlockedRGBs.Contains(ni.id + sic.id))
                                    {
                                        unlockedRGBs.Add(ni.id + sic.id);
                                    }
                                }
                            }
                            else
                            {
                                if (sic.id.Length == 1)
                                {
                                    if (!noUnlockedSkins.Contains(ni.id + sic.id))
                                    {
                                        noUnlockedSkins.Add(ni.id + sic.id);

                                        string navename = naveNames[Convert.ToInt32(ni.id)];
                                        if (tierInfo[navename + sic.id].priceType == "kohins" && !noUnlockedSkinsKohins.Contains(ni.id + sic.id))
                                        {
                                            noUnlockedSkinsKohins.Add(ni.id + sic.id);
                                        }
                                        if (tierInfo[navename + sic.id].tier == "basic")
                                        {
                                            if (!noUnlockedSkinsBasic.Contains(ni.id + sic.id))
                                            {
                                                noUnlockedSkinsBasic.Add(ni.id + sic.id);
                                                if (tierInfo[navename + sic.id].priceType == "kohins" && !noUnlockedSkinsBasicKohins.Contains(ni.id + sic.id))
                                                {
                                                    noUnlockedSkinsBasicKohins.Add(ni.id + sic.id);
                                                }
                                            }
                                        }
                                        if (tierInfo[navename + sic.id].tier == "rare")
                                        {
                                            if (!noUnlockedSkinsRare.Contains(ni.id + sic.id))
                                            {
                                                noUnlockedSkinsRare.Add(ni.id + sic.id);
                                                if (tierInfo[navename + sic.id].priceType == "kohins" && !noUnlockedSkinsRareKohins.Contains(ni.id + sic.id))
                                                {
                                                    noUnlockedSkinsRareKohins.Add(ni.id + sic.id);
                                                }
                                            }
                                        }
                                        if (tierInfo[navename + sic.id].tier == "special")
                                        {
                                            if (!noUnlockedSkinsSpecial.Contains(ni.id + sic.id))
                                            {
                                                noUnlockedSkinsSpecial.Add(ni.id + sic.id);
                                                if (tierInfo[navename + sic.id].priceType == "kohins" && !noUnlockedSkinsSpecialKohins.Contains(ni.id + sic.id))
                                                {
                                                    noUnlockedSkinsSpecialKohins.Add(ni.id + sic.id);
                                                }
                                            }
                                        }
                                        if (tierInfo[navename + sic.id].tier == "mystic")
                                        {
                                            // The outer noUnlockedSkins check already keeps this
                                            // skin from being added twice, so a separate check is
                                            // not needed here.
                                            noUnlockedSkinsMystic.Add(ni.id + sic.id);
                                            if (tierInfo[navename + sic.id].priceType == "kohins" && !noUnlockedSkinsMysticKohins.Contains(ni.id + sic.id))
                                            {
                                                noUnlockedSkinsMysticKohins.Add(ni.id + sic.id);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    string skinSid = ni.id + sic.id;
                                    int rd = Convert.ToInt32(sic.id.Substring(1, 1));
                                    string rgbS = sic.id.Substring(0, 1);
                                    // Lists a locked variant only when its base skin is available.
                                    // For example, locked "21" on ship "02" becomes "0221" if skin
                                    // "2" is owned. Each variant needs a skin in the same list
                                    // whose id is its first character; if there is none, Find
                                    // returns null and reading avaliable throws.
                                    if (navesInfo[ni.id].skins.Find(x => x.id == sic.id.Substring(0, 1)).avaliable && rgbS != "3" && rd < 4
                                      && !noUnlockedRGBs.Contains(ni.id + sic.id))
                                    {
                                        noUnlockedRGBs.Add(ni.id + sic.id);
                                    }
                                }

                            }

                        }
                    }

                }else
                {
                    // A locked ship goes into noUnlockedShips. It also goes into the coin list
                    // when its priceType is "kohins", and into its tier list plus that tier's coin
                    // list.
                    if(tierInfo.ContainsKey(naveNames[Convert.ToInt32(ni.id)]) && !noUnlockedShips.Contains(ni.id)) {
                        noUnlockedShips.Add(ni.id);
                        String navename  = naveNames[Convert.ToInt32(ni.id)];
                        if(tierInfo[navename].priceType == "kohins"){
                            noUnlockedShipsKohins.Add(ni.id);
                        }

                        if(tierInfo[navename].tier == "basic"){
                            noUnlockedShipsBasic.Add(ni.id);
                            if(tierInfo[navename].priceType == "kohins"){
                                noUnlockedShipsBasicKohins.Add(ni.id);
                            }
                        }
                        if(tierInfo[navename].tier == "rare"){
                            noUnlockedShipsRare.Add(ni.id);
                            if(tierInfo[navename].priceType == "kohins"){
                                noUnlockedShipsRareKohins.Add(ni.id);
                            }
                        }
                        if(tierInfo[navename].tier == "special"){
                            noUnlockedShipsSpecial.Add(ni.id);
                            if(tierInfo[navename].priceType == "kohins"){
                                noUnlockedShipsSpecialKohins.Add(ni.id);
                            }
                        }
                        if(tierInfo[navename].tier == "mystic"){
                            noUnlockedShipsMystic.Add(ni.id);
                            if(tierInfo[navename].priceType == "kohins"){
                                noUnlockedShipsMysticKohins.Add(ni.id);
                            }
                        }

                        
                    }
                    
                }
            }
        }
    }

    //Resetear todas las listas que almacenan info de Items Desbloqueados/bloqueados
    private void resetUnlockedItemsCofre(){

        //tracks
        unlockedTracks = new List<string>();
        // Assigns new lists instead of clearing the old ones, so any reference taken before a
        // rebuild keeps the old contents. dalremexTracks is not reset here.
        unlockedShips = new List<string>();
        unlockedSkins = new List<string>();
        unlockedRGBs = new List<string>();
        noUnlockedTracks = new List<string>();
        noUnlockedShips = new List<string>();
        noUnlockedSkins = new List<string>();
        noUnlockedRGBs = new List<string>();

        //Por Koins
        unlockedSkinsKohins = new List<string>();
        noUnlockedSkinsKohins = new List<string>();
        unlockedShipsKohins = new List<string>();
        noUnlockedShipsKohins = new List<string>();
        
        //Por Tier
        noUnlockedTracksBasic = new List<string>();
        noUnlockedTracksRare = new List<string>();
        noUnlockedTracksSpecial = new List<string>();
        noUnlockedTracksMystic = new List<string>();

        unlockedTracksBasic= new List<string>();
        unlockedTracksRare= new List<string>();
        unlockedTracksSpecial= new List<string>();
        unlockedTracksMystic= new List<string>();
        
        noUnlockedTracksBasicKohins= new List<string>();
        noUnlockedTracksRareKohins= new List<string>();
        noUnlockedTracksSpecialKohins= new List<string>();
        noUnlockedTracksMysticKohins= new List<string>();

        noUnlockedShipsBasic = new List<string>();
        noUnlockedShipsRare = new List<string>();
        noUnlockedShipsSpecial = new List<string>();
        noUnlockedShipsMystic = new List<string>();

        noUnlockedShipsBasicKohins= new List<string>();
        noUnlockedShipsRareKohins= new List<string>();
        noUnlockedShipsSpecialKohins= new List<string>();
        noUnlockedShipsMysticKohins= new List<string>();

        noUnlockedSkinsBasic = new List<string>();
        noUnlockedSkinsRare = new List<string>();
        noUnlockedSkinsSpecial = new List<string>();
        noUnlockedSkinsMystic = new List<string>();

        noUnlockedSkinsBasicKohins= new List<string>();
        noUnlockedSkinsRareKohins= new List<string>();
        noUnlockedSkinsSpecialKohins= new List<string>();
        noUnlockedSkinsMysticKohins= new List<string>();
    }

    public bool areAllAvaliableTracksUnlocked(){
        // Reflects the last updateUnlockedItemsCofre pass. Tracks with no tierInfo entry, and
        // tracks in dalremexTracks, never enter the list, so they never make this false. The three
        // checks below work the same way.
        if (noUnlockedTracks.Count == 0)
						return true;
        return false;
    }

    public bool areAllAvaliableSkinsUnlocked(){
        if (noUnlockedSkins.Count == 0)
						return true;
        return false;
    }

    public bool areAllAvaliableShipsUnlocked(){
        if (noUnlockedShips.Count == 0)
						return true;
        return false;
    }

    public bool areAllAvaliableRGBsUnlocked(){
        if (noUnlockedRGBs.Count == 0)
						return true;
        return false;
    }

    public bool areAllUnlockedCoinsShipsUnlocked(){
        // Looks only at the four tier coin lists. A locked coin-priced ship whose tier is none of
        // the four appears in noUnlockedShipsKohins but does not affect this result.
        if(noUnlockedShipsBasicKohins.Count==0 && noUnlockedShipsRareKohins.Count==0 && noUnlockedShipsSpecialKohins.Count==0 && noUnlockedShipsMysticKohins.Count==0)
            return true;
        return false;
    }
    
    public bool areAllUnlockedCoinsSkinsUnlocked(){
        // Same rule as the ship check above. Only the four tier coin lists of locked skins are
        // counted.
        if(noUnlockedSkinsBasicKohins.Count==0 && noUnlockedSkinsRareKohins.Count==0 && noUnlockedSkinsSpecialKohins.Count==0 && noUnlockedSkinsMysticKohins.Count==0)
            return true;
        return false;
    }


    public bool areAllSlotsUnlocked()
    {
        // Returns false at the first unavailable slot. An empty slotsInfo returns true.
        foreach (SlotsInfoClass item in slotsInfo.Values)
        {
            if (!item.avaliable)
            {
                return false;
            }
        }
        return true;
    }
    public bool areAllEnvironmentsUnlocked()
    {
        int i = 0;
        foreach (EnvironmentsInfoClass item in environmentsInfo.Values)
        {
            // The counter runs 1, 2, 3 for the first three environments in enumeration order, so
            // only those are checked. Later environments, such as "3", which checkUnlock opens
            // from daily medals, do not count.
            i++;
            if (i < 4)
                if (!item.avaliable)
                {
                    return false;
                }
        }
        return true;
    }

    public bool areAllEnvironmentAssetsUnlocked()
    {
        int i = 0;
        foreach (EnvironmentsInfoClass item in environmentsInfo.Values)
        {
            i++;
            // Covers the first three environments, and only those already available. For each, it
            // checks assets at index 0 to 2, so each one needs at least three assets or the
            // indexer throws.
            if (i < 4 && item.avaliable)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (!item.assets[j].avaliable)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }


    public bool isCosmicBoxWorth()
    {
        // Counts how many of six categories still have something locked. Tracks are skipped when
        // the editor is unlimited. For example, with locked ships, locked skins and a locked
        // environment among the first three, the count is 3 and the box is worth it.
        int boxThings = 0;
        if (!GetStatsInfo().infiniteEditor && !areAllAvaliableTracksUnlocked())
            boxThings += 1;
        if (!areAllAvaliableShipsUnlocked())
            boxThings += 1;
        if (!areAllAvaliableSkinsUnlocked())
            boxThings += 1;
        if (!areAllSlotsUnlocked())
            boxThings += 1;
        if (!areAllEnvironmentsUnlocked())
            boxThings += 1;
        if (!areAllEnvironmentAssetsUnlocked())
            boxThings += 1;
        if (boxThings >= 3)
            return true;
        return false;
    }


    public void checkUnlock()
    {

        //Si tienes 30 medallas diarias -> Desbloqueas entorno 3
        if (Instance.GetPlayerInfo().numDailyMedals >= 30)
        {
            Instance.UnlockEnvironment("3");
        }
 
        // A level counts as reached here when its pos is not -1. The editor notice is sent only
        // while bUnlockEditor is still false. The flag is set on every call, so the notice fires
        // just once.
        if (GetLevelUser("0_1").pos != -1)//Editor
        {
            if (!GetPlayerInfo().bUnlockEditor)
            {
                NewUnlockManager.Instance.UnlockEditor();
            }
            GetPlayerInfo().bUnlockEditor = true;
            Instance.GetPlayerInfo().bTutorial1 = true;
        }
        // Ship "01" is unlocked by level "0_2".
        if (GetLevelUser("0_2").pos != -1) UnlockNave("01");//Nave
        if (GetLevelUser("0_3").pos != -1)//Online
        {
            // Same first-time-only pattern as the editor block above.
            if (!GetPlayerInfo().bUnlockOnline)
            {
                NewUnlockManager.Instance.UnlockOnline();
            }
            GetPlayerInfo().bUnlockOnline = true;
        }
        if (GetLevelUser("0_4").pos != -1)//Daily and Weekly
        {
            // Daily and weekly are set straight on the flags, with no NewUnlockManager call.
            GetPlayerInfo().bUnlockDaily = true;
            GetPlayerInfo().bUnlockWeekly = true;

        }
        // Level "1_1" opens environment "1" and level "3_1" opens environment "2".
        if (GetLevelUser("1_1").pos != -1) Instance.UnlockEnvironment("1");
        if (GetLevelUser("3_1").pos != -1) Instance.UnlockEnvironment("2");
    }

    private void setStartLevelAndSectorSelected()
    {
        // Defaults to world 0, level 1, which is kept if no level qualifies.
        GetPlayerInfo().levelSelected = 1;
        GetPlayerInfo().environmentSelected = 0;
        
        int i = 0;
        bool b = true;
        foreach (LevelsInfoClass item in levelsInfo.Values)
        {
            // Looks at every level with pos other than -1, plus the first level with pos -1 in
            // enumeration order. After that one, b turns false and later -1 levels are skipped.
            if (item.pos != -1 || (item.pos == -1 && b))
            {
                i++;

                string s = item.id.ToString();
                int pos = s.IndexOf("_");
                // Parses a level id of the form "world_level". For "1_3": '_' at 1, so
                // the level is everything after it ("3"). The world below is everything
                // before it ("1").
                int l = Convert.ToInt32(s.Substring(pos + 1));
                int a = Convert.ToInt32(s.Substring(0, pos));
                // Keeps the highest world, then the highest level within that world. With "0_1"
                // and "0_2" played and "1_1" and "1_2" at -1, it considers "0_1", "0_2" and "1_1",
                // and selects world 1, level 1. Each id must contain "_" with a number on both
                // sides.
                if (a > GetPlayerInfo().environmentSelected)
                {
                    GetPlayerInfo().environmentSelected = a;
                    GetPlayerInfo().levelSelected = l;
                }
                else if (a == GetPlayerInfo().environmentSelected && l > GetPlayerInfo().levelSelected)
                {
                    GetPlayerInfo().levelSelected = l;
                }

                if (item.pos == -1) { b = false; }
            }
        }
        
    }

    /// <summary>
    /// Uses the same set of considered levels as setStartLevelAndSectorSelected. ls and ws are
    /// overwritten from each considered id, and both branches assign those same values again. So
    /// the result is the last considered level in enumeration order; in the example above that is
    /// "1_1", giving world 1, level 1.
    /// </summary>
    private void setLastLevelAndSector()
    {
        bool b = true;
        int i = 0;
        int ls = 1;
        int ws = 0;
        foreach (LevelsInfoClass item in levelsInfo.Values)
        {
            if (item.pos != -1 || (item.pos == -1 && b))
            {
                i++;

                string s = item.id.ToString();
                int pos = s.IndexOf("_");
                ls = Convert.ToInt32(s.Substring(pos + 1));
                ws = Convert.ToInt32(s.Substring(0, pos));
                if (ws > GetPlayerInfo().environmentSelected)
                {
                    ws = Convert.ToInt32(s.Substring(0, pos));
                    ls = Convert.ToInt32(s.Substring(pos + 1));
                }
                else if (ws == GetPlayerInfo().environmentSelected && ls > GetPlayerInfo().levelSelected)
                {
                    ls = Convert.ToInt32(s.Substring(pos + 1));
                }

                if (item.pos == -1) { b = false; }
            }
        }
        // If no level qualifies, the defaults stay: level 1, world 0.
        lastLevel = ls;
        lastWorld = ws;
    }

    public int getLastLevel()
    {
        return lastLevel;
    }

    public int getLastWorld()
    {
        return lastWorld;
    }

    public void AddTracksWithVideo()
    {

        // Adds the amount EditorManager holds to the chosen track's count, then saves.
        TracksInfoClass t = GetTrack(EditorManager.Instance.getTrackToBuy());
        t.num += EditorManager.Instance.getAmountToBuy();

        Instance.CreateXML();
    }

    public void UnlockTracksWithVideo()
    {
        // The unlock and watched notices are sent only while the track is still locked. A repeat
        // reward still adds copies but sends no notice. The indexer throws if the id is not in
        // tracksInfo.
        if (!tracksInfo[EditorManager.Instance.getTrackToBuy()].avaliable)
        {
            NewUnlockManager.Instance.unlockTrack(EditorManager.Instance.getTrackToBuy());
            NewUnlockManager.Instance.trackWatched(EditorManager.Instance.getTrackToBuy());
        }

        TracksInfoClass t = GetTrack(EditorManager.Instance.getTrackToBuy());
        t.avaliable = true;

        string tier = Instance.GetTierInfo(t.id).tier;

        // The number of copies depends on the tier: basic gives 4, rare 2, special and mystic 1
        // each. Any other tier adds none, but the track is still marked available.
        if (tier == "basic") { t.num += 4; }
        if (tier == "rare") { t.num += 2; }
        if (tier == "special") { t.num += 1; }
        if (tier == "mystic") { t.num += 1; }

        Instance.CreateXML();
    }

    public void UnlockVideoSlot()
    {
        // The video reward always opens slot "2", then saves.
        Instance.UnlockSlot("2");
        Instance.CreateXML();
    }

    public void CreateOnlinePrice(string _id)
    {
        TierInfoConsultClassBase onlinePrice = new TierInfoConsultClassBase(_id);
        // A second call with an id that is already stored throws, because Add does not replace
        // existing entries.
        tierInfoOnlineStore.Add(_id, onlinePrice);
    }
}
