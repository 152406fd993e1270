/*
 * Holds one shared set of circuit fields and turns scanned QR text into a stored circuit slot.
 * checkVeracityQR tests the text's start and end. DalremexQRXMLTranslate clears the fields, reads
 * header tags and then piece records into them with extractInfo and the inverse code table, and
 * finally calls CreateXML. If checkVeracityTrack passes, CreateXML builds a CircuitSlot, picks or
 * merges a slot in CircuitSlotManager and passes it to CreateXMLCircuitSlot. Other classes read
 * the filled fields through Instance, so they describe the last scan until the next one clears
 * them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
/*
 *
 * Class to do an instance in others classes, manages all the qr uri and the xml of the qr
 * 
 */
public class QRUtilitiesManager
{
    /// <summary>
    /// Parallel per-piece lists filled together for each track record: tracks holds piece names,
    /// tracksM material, tracksT trap and tracksF fence values. Index i describes the same piece in
    /// all four, and CreateXML reads them by the index of tracks.
    /// </summary>
    public List<string> tracks = new List<string>();
    public List<string> tracksM = new List<string>();
    public List<string> tracksT = new List<string>();
    public List<string> tracksF = new List<string>();
    /// <summary>
    /// Kept when the scan has no v$ tag; CreateXML lowers the y position by 2 for any version below
    /// 2.
    /// </summary>
    public string ver = "1.0";
    public string name = string.Empty;
    /// <summary>
    /// Placeholder texts rather than empty ones, so checkVeracityTrack passes on these two even
    /// when a scan lacks c$ or r$.
    /// </summary>
    public string cname = "circuit name";
    public string rname = "creator name";
    public string date = string.Empty;
    public string environmentID = string.Empty;
    public string asset = string.Empty;
    public string numPlayed = string.Empty;
    public string state = string.Empty;
    /// <summary>
    /// Best times in the order their t$ tags appear; QRScanGUIManager shows the first three.
    /// </summary>
    public List<float> times = new List<float>();
    /// <summary>
    /// Position read from the x$, y$ and z$ tags and handed to the slot as one Vector3.
    /// </summary>
    public Vector3 positionMeta = new Vector3(0, 0, 0);
    /// <summary>
    /// Read from g$, or set to 0 when z$ is followed by the record marker instead; ClearValues
    /// leaves it unchanged.
    /// </summary>
    public int angleSalida;

    //instance of the class
    private static QRUtilitiesManager _instance = new QRUtilitiesManager();

    /// <summary>
    /// The single instance is created with the type and never replaced, so every caller shares the
    /// same fields and sees the results of the last parse.
    /// </summary>
    public static QRUtilitiesManager Instance
    {
        get {
            return _instance;
        }

    }

    /// <summary>
    /// Restores every field to its starting value except angleSalida, which a parse that reaches z$
    /// sets anew.
    /// </summary>
    public void ClearValues()
    {
        tracks.Clear();
        tracksM.Clear();
        tracksT.Clear();
        tracksF.Clear();
        ver = "1.0";
        name = string.Empty;
        cname = "circuit name";
        rname = "creator name";
        date = string.Empty;
        environmentID = string.Empty;
        asset = string.Empty;
        numPlayed = string.Empty;
        state = string.Empty;
        times.Clear();
        positionMeta = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Parses the scan text in two phases and returns all extracted values joined without
    /// separators. Each header value ends at the tag the code expects next, so tags must come as v$
    /// n$ c$ r$ d$ s$ e$ a$ p$, one or more t$, then x$ y$ z$ and an optional g$. Piece records
    /// follow, each '$$' + piece code + '$m' + material + '$t' + trap + '$f' + fence, and the text
    /// closes with '$$@'.
    /// </summary>
    public string DalremexQRXMLTranslate(string str)
    {
        // Clearing first keeps the lists from mixing in pieces and times of an earlier scan.
        ClearValues();
        string testText = string.Empty;
        // True while header tags are read; the z$ or g$ case sets it false, after which the loop
        // reads piece records.
        bool trackRead = true;
        int lengthParser = str.Length;
        int sizeTag = 2;
        // In the header phase i steps one character at a time through values too, so a value
        // containing a two-character tag such as 'n$' would be taken as that tag.
        for (int i = 0; i < lengthParser; i++)
        {
            if (!trackRead)
            {
                // Records are read only while at least 16 characters remain from i. After the last
                // record, i sits on the second '$' before the final '@', two characters from the
                // end, so the loop runs out there.
                if (i <= (str.Length - 16))
                {
                    int iAux = 0;
                    // i sits on the second character of a record's '$$' marker, so each extraction
                    // starts at i - 1. For a record '$$030$mb$ta$fc' followed by '$$', this call
                    // yields '030', which the inverse table turns into 't_r_l1_a'.
                    string aux = extractInfo(str.Substring(i - 1, lengthParser - i - 2), "$m");
                    testText += aux;
                    iAux += aux.Length;
                    tracks.Add(InverseDalremexQRXMLTranslateString(aux));
                    // extractInfo skips the first two characters of its input as a tag, so each
                    // later call starts where the previous value ended. Here that is at '$m', 2 +
                    // the piece code length past the marker; material 'b' becomes '1'.
                    aux = extractInfo(str.Substring(2 + iAux + i - 1, lengthParser - i - 4 - iAux), "$t");
                    testText += aux;
                    iAux += aux.Length + 4;
                    tracksM.Add(InverseDalremexQRXMLTranslateString(aux));
                    // The start now lands on '$t', because iAux counts the piece code, the
                    // material and the '$$' and '$m' markers read so far; trap 'a' becomes '0'.
                    aux = extractInfo(str.Substring(iAux + i - 1, lengthParser - i - 2 - iAux), "$f");
                    testText += aux;
                    iAux += aux.Length + 2;
                    tracksT.Add(InverseDalremexQRXMLTranslateString(aux));
                    // The fence value runs to the next '$$', the marker of the following record or
                    // of the end, and 'c' becomes '2'. Letters outside a to f give null.
                    aux = extractInfo(str.Substring(iAux + i - 1, lengthParser - i - iAux), "$$");
                    testText += aux;
                    tracksF.Add(InverseDalremexQRXMLTranslateString(aux));
					// Re-reads from the record's own marker to the next '$$' to get the whole
					// record length. For the example that is 12: three for the code, one for each
					// letter and six for the three inner markers.
					aux = extractInfo(str.Substring(i - 1, lengthParser - i), "$$");
                    iAux += aux.Length;
                    // With the loop's own increment, i moves on by length + 2, onto the second '$'
                    // of the next record's marker, the same place the first record started from.
                    i = i + aux.Length + 1;
                }
            }
            else
            {
                // Every header tag is two characters; positions that match no case are passed over
                // one by one.
                string newstr = str.Substring(i, sizeTag);

                switch (newstr)
                {
                    // Each header value is read from a copy without the text's last two characters
                    // and ends at the tag expected next. If that tag is missing, extractInfo
                    // returns null, which these text fields store as is.
                    case "v$":   //version
                        string verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "n$");
                        this.ver = verAux;
                        testText += verAux;
                        break;
                    case "n$":   //name
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "c$");
                        testText += verAux;
                        name = verAux;
                        break;
                    case "c$":   //circuit name
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "r$");
                        cname = verAux;
                        testText += verAux;
                        break;
                    case "r$":   //creator name
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "d$");
                        testText += verAux;
                        rname = verAux;
                        break;
                    case "d$":   //date
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "s$");
                        testText += verAux;
                        date = verAux;
                        break;
                    case "s$":   //state
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "e$");
                        testText += verAux;
                        state = verAux;
                        break;
                    case "e$":   //environment
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "a$");
                        testText += verAux;
                        environmentID = verAux;
                        break;
                    case "a$":   //asset
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "p$");
                        testText += verAux;
                        asset = verAux;
                        break;
                    case "p$":   //numPlayed
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "t$");
                        testText += verAux;
                        numPlayed = verAux;
                        break;
                    // One time for each "t$", as the code carries them: each ends at the next "t$"
                    // or, the last one, at "x$".
                    case "t$":   //times
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "t$");
                        string lastTime = extractInfo(str.Substring(i, lengthParser - i - 2), "x$");
                        // For an earlier time the next 't$' comes first and gives the shorter
                        // value; for the last one the text up to x$ is used. E.g. 't$41.5t$44x$'
                        // gives 41.5, then 44 once no later 't$' is found.
                        if (verAux == null || verAux.Length > lastTime.Length) verAux = lastTime;
                        testText += verAux;
                        // Times and positions are read with a dot for decimals, as QRCreator
                        // writes them on any device.
                        times.Add(float.Parse(verAux, CultureInfo.InvariantCulture));
                        break;
                    case "x$":   //positionPosX
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "y$");
                        testText += verAux;
                        positionMeta.x = float.Parse(verAux, CultureInfo.InvariantCulture);
                        break;
                    case "y$":   //positionPosY
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "z$");
                        testText += verAux;
                        positionMeta.y = float.Parse(verAux, CultureInfo.InvariantCulture);
                        break;
                    case "z$":   //positionPosZ
                        // g$ is optional. With it, z ends at g$ and the g$ case switches to
                        // records; without it, z ends at the first record marker '$$', the start
                        // angle is 0 and records begin here.
                        if (extractInfo(str.Substring(i, lengthParser - i - 2), "g$") != null)
                        {
                            verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "g$");
                            testText += verAux;
                            positionMeta.z = float.Parse(verAux, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "$$");
                            testText += verAux;
                            positionMeta.z = float.Parse(verAux, CultureInfo.InvariantCulture);
                            angleSalida = 0;
                            trackRead = false;
                            // Moves i onto the first '$' of the marker, and the loop's increment
                            // then puts it on the second, where record reading expects it. E.g.
                            // 'z$4$$' with z at 100: 100 + 1 + 2 gives 103, then 104.
                            i = i + verAux.Length + 2;
                        }
                        break;

                    case "g$":   //start angle
                        verAux = extractInfo(str.Substring(i, lengthParser - i - 2), "$$");
                        testText += verAux;
                        // int.Parse uses the current culture, and a value that is not a whole
                        // number throws FormatException and ends the parse.
                        angleSalida = int.Parse(verAux);
                        trackRead = false;
                        i = i + verAux.Length + 2;
                        break;
                }
            }
        }
        // CreateXML works only on the fields just filled, so it must come after the whole text is
        // read.
        CreateXML();
        return testText;
    }

    /// <summary>
    /// Maps a piece name to its numeric code, and the digits 0 to 5 to letters a to f. Must stay
    /// the exact mirror of InverseDalremexQRXMLTranslateString or saved circuits decode to other
    /// pieces. Unknown input gives null.
    /// </summary>
    public string DalremexQRXMLTranslateString(string str)
    {
        switch (str)
        {
            case "t_c_l180_l_b": return ("001");
            case "t_c_l180_m_b": return ("002");
            case "t_c_l180_m_d1_b": return ("003");
            case "t_c_l180_m_u1_b": return ("004");
            case "t_c_l90_l_a": return ("005");
            case "t_c_l90_l_b": return ("006");
            case "t_c_l90_m_a": return ("007");
            case "t_c_r180_l_b": return ("008");
            case "t_c_r180_m_b": return ("009");
            case "t_c_r180_m_d1_b": return ("010");
            case "t_c_r180_m_u1_b": return ("011");
            case "t_c_r90_l_a": return ("012");
            case "t_c_r90_l_b": return ("013");
            case "t_c_r90_m_a": return ("014");
            case "t_c_s_lr_l_a": return ("015");
            case "t_c_s_lr_m_a": return ("016");
            case "t_c_s_rl_l_a": return ("017");
            case "t_c_s_rl_m_a": return ("018");
            case "t_e_cturbo_a": return ("019");
            case "t_e_double": return ("020");
            case "t_e_l360_d2_b": return ("021");
            case "t_e_l360_u2_b": return ("022");
            case "t_e_loop_a": return ("023");
            case "t_e_lturbo_a": return ("024");
            case "t_e_lwall_m": return ("025");
            case "t_e_r360_d2_b": return ("026");
            case "t_e_r360_u2_b": return ("027");
            case "t_e_rturbo_a": return ("028");
            case "t_e_rwall_m": return ("029");
            case "t_r_l1_a": return ("030");
            case "t_r_l2_a": return ("031");
            case "t_r_l2_d1_a": return ("032");
            case "t_r_l2_u1_a": return ("033");
            case "t_r_l4_d2_a": return ("034");
            case "t_r_l4_meta": return ("035");
            case "t_r_l4_u2_a": return ("036");
            case "t_r_l6_d3_a": return ("037");
            case "t_r_l6_salida": return ("038");
            case "t_r_l6_u3_a": return ("039");
            case "t_e_jump": return ("040");
            case "t_e_corkscrew": return ("041");
            case "t_r_l5_d2_a": return ("042");
            case "t_r_l5_u2_a": return ("043");
            case "t_r_l3_d1_a": return ("044");
            case "t_r_l3_u1_a": return ("045");
            case "t_e_O_IN": return ("046");
            case "t_e_O_OUT": return ("047");
            case "t_e_O_l": return ("048");
            case "t_e_O_r": return ("049");
            case "t_e_O_l4": return ("050");
            case "t_e_O2_IN": return ("051");
            case "t_e_O2_OUT": return ("052");
            case "t_e_O2_l": return ("053");
            case "t_e_O2_r": return ("054");
            case "t_e_O2_l4": return ("055");
            case "t_e_loop_b": return ("056");
            case "t_e_corkscrew_b": return ("057");
            case "t_r_jump_2": return ("058");
            case "t_e_hose_ug": return ("059");
            case "t_e_hose_In_ug": return ("060");
            case "t_e_hose_Out_ug": return ("061");
            case "t_e_hose_InOut_ug": return ("062");
            case "t_e_hose_r_ug": return ("063");
            case "t_e_hose_r_In_ug": return ("064");
            case "t_e_hose_r_Out_ug": return ("065");
            case "t_e_hose_r_InOut_ug": return ("066");
            case "t_e_hose_l_ug": return ("067");
            case "t_e_hose_l_In_ug": return ("068");
            case "t_e_hose_l_Out_ug": return ("069");
            case "t_e_hose_l_InOut_ug": return ("070");
            case "t_e_x2": return ("071");
            case "t_e_x2_In": return ("072");
            case "t_e_x2_Out": return ("073");
            case "t_e_x2_InOut": return ("074");
            case "t_e_x2_l": return ("075");
            case "t_e_x2_l_In": return ("076");
            case "t_e_x2_l_Out": return ("077");
            case "t_e_x2_l_InOut": return ("078");
            case "t_e_x2_r": return ("079");
            case "t_e_x2_r_In": return ("080");
            case "t_e_x2_r_Out": return ("081");
            case "t_e_x2_r_InOut": return ("082");
            case "t_c_r90_l_u1": return ("083");
            case "t_c_l90_l_u1": return ("084");
            case "t_c_r90_l_d1": return ("085");
            case "t_c_l90_l_d1": return ("086");

            case "t_e_Tunnel": return ("087");
            case "t_e_Tunnel_In": return ("088");
            case "t_e_Tunnel_Out": return ("089");
            case "t_e_Tunnel_InOut": return ("090");
            case "t_e_Tunnel_l": return ("091");
            case "t_e_Tunnel_l_In": return ("092");
            case "t_e_Tunnel_l_Out": return ("093");
            case "t_e_Tunnel_l_InOut": return ("094");
            case "t_e_Tunnel_r": return ("095");
            case "t_e_Tunnel_r_In": return ("096");
            case "t_e_Tunnel_r_Out": return ("097");
            case "t_e_Tunnel_r_InOut": return ("098");
            

            case "t_c_l45_l_a": return ("500");
            case "t_c_l45_xxl_a": return ("501");
            case "t_c_l90_s_a": return ("502");
            case "t_c_r45_l_a": return ("503");
            case "t_c_r45_xxl_a": return ("504");
            case "t_c_r90_s_a": return ("505");
            case "t_e_l1_a": return ("506");
            case "t_e_l3_a": return ("507");
            case "t_e_l12_c90l": return ("508");
            case "t_e_l12_c90r": return ("509");
            case "t_e_l90_l_c90l": return ("510");
            case "t_e_loop2": return ("511");
            case "t_e_quarter": return ("512");
            case "t_e_r90_l_c90r": return ("513");
            case "t_e_x": return ("514");
            case "t_r_l05_a": return ("515");
            case "t_e_base_espacial_1_1": return ("516");
            case "t_e_base_espacial_1_2": return ("517");
            case "t_e_mystic_track": return ("518");
            case "t_e_nebula_3_1_ug": return ("519");
            case "t_e_base_espacial_2": return ("520");
            case "t_e_base_espacial_2_2": return ("521");
            case "t_e_mystic_track_2": return ("522");
            case "t_e_O_l4_i": return ("523");
            case "t_e_u90_l_c90l": return ("524");
            case "t_e_u90_l_c90r": return ("525");
            case "t_e_mystic_track_3": return ("526");

            case "0": return ("a");
            case "1": return ("b");
            case "2": return ("c");
            case "3": return ("d");
            case "4": return ("e");
            case "5": return ("f");


            default: return null;
        }
    }

    /// <summary>
    /// Mirror of the forward table: three-digit codes go back to piece names and a to f back to 0
    /// to 5. Anything else gives null, which the record reader adds to the lists unchanged.
    /// </summary>
    public string InverseDalremexQRXMLTranslateString(string str)
    {
        switch (str)
        {
            case "001": return ("t_c_l180_l_b");
            case "002": return ("t_c_l180_m_b");
            case "003": return ("t_c_l180_m_d1_b");
            case "004": return ("t_c_l180_m_u1_b");
            case "005": return ("t_c_l90_l_a");
            case "006": return ("t_c_l90_l_b");
            case "007": return ("t_c_l90_m_a");
            case "008": return ("t_c_r180_l_b");
            case "009": return ("t_c_r180_m_b");
            case "010": return ("t_c_r180_m_d1_b");
            case "011": return ("t_c_r180_m_u1_b");
            case "012": return ("t_c_r90_l_a");
            case "013": return ("t_c_r90_l_b");
            case "014": return ("t_c_r90_m_a");
            case "015": return ("t_c_s_lr_l_a");
            case "016": return ("t_c_s_lr_m_a");
            case "017": return ("t_c_s_rl_l_a");
            case "018": return ("t_c_s_rl_m_a");
            case "019": return ("t_e_cturbo_a");
            case "020": return ("t_e_double");
            case "021": return ("t_e_l360_d2_b");
            case "022": return ("t_e_l360_u2_b");
            case "023": return ("t_e_loop_a");
            case "024": return ("t_e_lturbo_a");
            case "025": return ("t_e_lwall_m");
            case "026": return ("t_e_r360_d2_b");
            case "027": return ("t_e_r360_u2_b");
            case "028": return ("t_e_rturbo_a");
            case "029": return ("t_e_rwall_m");
            case "030": return ("t_r_l1_a");
            case "031": return ("t_r_l2_a");
            case "032": return ("t_r_l2_d1_a");
            case "033": return ("t_r_l2_u1_a");
            case "034": return ("t_r_l4_d2_a");
            case "035": return ("t_r_l4_meta");
            case "036": return ("t_r_l4_u2_a");
            case "037": return ("t_r_l6_d3_a");
            case "038": return ("t_r_l6_salida");
            case "039": return ("t_r_l6_u3_a");
            case "040": return ("t_e_jump");
            case "041": return ("t_e_corkscrew");
            case "042": return ("t_r_l5_d2_a");
            case "043": return ("t_r_l5_u2_a");
            case "044": return ("t_r_l3_d1_a");
            case "045": return ("t_r_l3_u1_a");
            case "046": return ("t_e_O_IN");
            case "047": return ("t_e_O_OUT");
            case "048": return ("t_e_O_l");
            case "049": return ("t_e_O_r");
            case "050": return ("t_e_O_l4");
            case "051": return ("t_e_O2_IN");
            case "052": return ("t_e_O2_OUT");
            case "053": return ("t_e_O2_l");
            case "054": return ("t_e_O2_r");
            case "055": return ("t_e_O2_l4");
            case "056": return ("t_e_loop_b");
            case "057": return ("t_e_corkscrew_b");
            case "058": return ("t_r_jump_2");
            case "059": return ("t_e_hose_ug");
            case "060": return ("t_e_hose_In_ug");
            case "061": return ("t_e_hose_Out_ug");
            case "062": return ("t_e_hose_InOut_ug");
            case "063": return ("t_e_hose_r_ug");
            case "064": return ("t_e_hose_r_In_ug");
            case "065": return ("t_e_hose_r_Out_ug");
            case "066": return ("t_e_hose_r_InOut_ug");
            case "067": return ("t_e_hose_l_ug");
            case "068": return ("t_e_hose_l_In_ug");
            case "069": return ("t_e_hose_l_Out_ug");
            case "070": return ("t_e_hose_l_InOut_ug");
            case "071": return ("t_e_x2");
            case "072": return ("t_e_x2_In");
            case "073": return ("t_e_x2_Out");
            case "074": return ("t_e_x2_InOut");
            case "075": return ("t_e_x2_l");
            case "076": return ("t_e_x2_l_In");
            case "077": return ("t_e_x2_l_Out");
            case "078": return ("t_e_x2_l_InOut");
            case "079": return ("t_e_x2_r");
            case "080": return ("t_e_x2_r_In");
            case "081": return ("t_e_x2_r_Out");
            case "082": return ("t_e_x2_r_InOut");
            case "083": return ("t_c_r90_l_u1");
            case "084": return ("t_c_l90_l_u1");
            case "085": return ("t_c_r90_l_d1");
            case "086": return ("t_c_l90_l_d1");

            case "087": return ("t_e_Tunnel");
            case "088": return ("t_e_Tunnel_In");
            case "089": return ("t_e_Tunnel_Out");
            case "090": return ("t_e_Tunnel_InOut");
            case "091": return ("t_e_Tunnel_l");
            case "092": return ("t_e_Tunnel_l_In");
            case "093": return ("t_e_Tunnel_l_Out");
            case "094": return ("t_e_Tunnel_l_InOut");
            case "095": return ("t_e_Tunnel_r");
            case "096": return ("t_e_Tunnel_r_In");
            case "097": return ("t_e_Tunnel_r_Out");
            case "098": return ("t_e_Tunnel_r_InOut");

            case "500": return ("t_c_l45_l_a");
            case "501": return ("t_c_l45_xxl_a");
            case "502": return ("t_c_l90_s_a");
            case "503": return ("t_c_r45_l_a");
            case "504": return ("t_c_r45_xxl_a");
            case "505": return ("t_c_r90_s_a");
            case "506": return ("t_e_l1_a");
            case "507": return ("t_e_l3_a");
            case "508": return ("t_e_l12_c90l");
            case "509": return ("t_e_l12_c90r");
            case "510": return ("t_e_l90_l_c90l");
            case "511": return ("t_e_loop2");
            case "512": return ("t_e_quarter");
            case "513": return ("t_e_r90_l_c90r");
            case "514": return ("t_e_x");
            case "515": return ("t_r_l05_a");
            case "516": return ("t_e_base_espacial_1_1");
            case "517": return ("t_e_base_espacial_1_2");
            case "518": return ("t_e_mystic_track");
            case "519": return ("t_e_nebula_3_1_ug");
            case "520": return ("t_e_base_espacial_2");
            case "521": return ("t_e_base_espacial_2_2");
            case "522": return ("t_e_mystic_track_2");
            case "523": return ("t_e_O_l4_i");
            case "524": return ("t_e_u90_l_c90l");
            case "525": return ("t_e_u90_l_c90r");
            case "526": return ("t_e_mystic_track_3");

            case "a": return ("0");
            case "b": return ("1");
            case "c": return ("2");
            case "d": return ("3");
            case "e": return ("4");
            case "f": return ("5");

            default: return null;
        }
    }

    /// <summary>
    /// Returns the text between the first two characters of str, taken as a tag, and the first
    /// later occurrence of finStr, or null when finStr is not found from index 2 on. E.g.
    /// extractInfo('c$Abcr$x', 'r$'): 'r$' is found at index 5, iAux is then 4, and the result is
    /// Substring(2, 3) = 'Abc'. If finStr starts at index 2 the result is empty.
    /// </summary>
    public string extractInfo(string str, string finStr)
    {
        int length = str.Length;
        int iAux = 1;
        for (int i = 2; i < length; i++)
        {
            string strAux = str.Substring(0, iAux);
            // A two-character window no longer fits, so finStr does not occur and callers get
            // null; strings of two characters or fewer skip the loop and give null too.
            if (i + 2 > str.Length)
            {
                return (null);
            }
            string finalstr = str.Substring(i, 2);
            if (finalstr != finStr) iAux++;
            else
            {
                strAux = str.Substring(2, iAux - 1);
                return (strAux);
            }
        }
        return (null);
    }

    /// <summary>
    /// Turns the parsed fields into a CircuitSlot and stores it; if checkVeracityTrack fails,
    /// nothing happens.
    /// </summary>
    public void CreateXML()
    {
        if (checkVeracityTrack())
        {
            CircuitSlot aux = new CircuitSlot(null);

            float posx = positionMeta.x;
            float posy = positionMeta.y;
            // Convert.ToSingle reads ver with the current culture. For a version below 2 the
            // height drops: y 5 with ver '1.0' read as 1 becomes 3.
            if (Convert.ToSingle(ver) < 2f) posy = posy - 2f;
            float posz = positionMeta.z;
            int salida = angleSalida;
            List<TrackData> trackDataList = new List<TrackData>();

            // tracksM, tracksF and tracksT are read at the same index as tracks, since they are
            // filled together, one entry per record.
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackData auxTD = new TrackData();

                auxTD.trackName = tracks[i];
                // Convert.ToInt32 turns null, from a letter outside a to f, into 0; other
                // non-numeric text throws FormatException.
                auxTD.material = System.Convert.ToInt32(tracksM[i]);
                auxTD.fence = System.Convert.ToInt32(tracksF[i]);
                auxTD.trap = tracksT[i];
                trackDataList.Add(auxTD);
            }
            // state must be a number in sbyte range, otherwise Convert.ToSByte throws.
            aux.updateEditionCircuitSlot(trackDataList, new Vector3(posx, posy, posz), salida, date, System.Convert.ToSByte(state));
            aux.updateStatsCircuitSlot(times, System.Convert.ToInt32(numPlayed));
            aux.addNamesAndEnvToSlot(rname, cname, System.Convert.ToInt32(environmentID));
            // asset is not among the fields checkVeracityTrack tests, so a text without an a$ tag
            // leaves it empty, and Convert.ToInt32 throws FormatException here.
            aux.setEnvironmentAsset(System.Convert.ToInt32(asset));

            // Slot choice: a slot that findSlotandMerge matches is merged and reused. Otherwise
            // the selected slot is used, or the first empty one when the selection is 0 or below.
            // With no empty slot, the circuit is not stored.
            int slot = CircuitSlotManager.Instance.findSlotandMerge(aux);
            if (slot == -1)
            {
                slot = CircuitSlotManager.Instance.getSlotSelected();
                if (slot <= 0)
                {
                    slot = CircuitSlotManager.Instance.getEmptySlot();
                    if (slot == -1)
                        return;
                    // Results of findSlotandMerge and getEmptySlot are raised by one before use,
                    // while getSlotSelected's value is used unchanged; e.g. empty slot 0 becomes
                    // slot 1.
                    slot++;
                }
            }
            else
            {
                aux = CircuitSlotManager.Instance.mergeSlots(aux, slot);
                slot++;
            }

            aux.setSlotName(slot);
            aux.setSlotState(4);
            CircuitSlotManager.Instance.addCircuitSlot(slot, aux);
            CircuitSlotManager.Instance.setSlotSelected(Convert.ToInt32(slot), false);
            // name now holds the slot number, replacing the n$ value.
            name = slot.ToString();
            CircuitSlotManager.Instance.CreateXMLCircuitSlot(aux);
        }
    }

    /// <summary>
    /// True only when every track list and times hold at least one entry and the listed text fields
    /// are non-empty; asset and position are not tested.
    /// </summary>
    public bool checkVeracityTrack()
    {
        if (this.tracks.Count > 0 && this.tracksF.Count > 0 && this.tracksM.Count > 0 && this.tracksT.Count > 0
           && this.ver != string.Empty && this.name != string.Empty && this.rname != string.Empty && this.cname != string.Empty
           && this.date != string.Empty && this.environmentID != string.Empty && this.numPlayed != string.Empty && this.state != string.Empty
           && this.times.Count > 0)
            return true;
        return false;
    }

    /// <summary>
    /// Accepts text that starts with 'n$' or 'v$' and ends with '$$@'. Text shorter than three
    /// characters makes Substring throw ArgumentOutOfRangeException instead of returning false.
    /// </summary>
    public bool checkVeracityQR(string text)
    {
        string aux;
        int size = text.Length;
        aux = text.Substring(0, 2);
        if (aux == "n$" || aux == "v$")
        {
            aux = text.Substring(size - 3, 3);
            if (aux == "$$@")
            {
                return true;
            }
        }
        return false;
    }
}
