/*
 * Turns the selected slot's saved track into a QR code texture. execute reads and decrypts the
 * slot file for the current platform. encodeXML parses that XML into one compact $-separated
 * string in myXMLModified. The barcode encoder renders the string as a 1024 by 1024 texture, which
 * is assigned to the given material. encodeXML relies on qrUtil, which Start sets, so execute must
 * not run before Start. SaveTextureToFile and updateAndroidGallery write a texture as PNG and pass
 * a file path to the Android activity.
 */
using System;
using System.IO;
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Assets.Slots;
using CielaSpike.Unity.Barcode;
public class QRCreator : MonoBehaviour
{
    /// <summary>
    /// Last QR texture produced by execute; it is replaced on each successful encode.
    /// </summary>
    public Texture2D newQR;
    private StreamWriter capture;
    FileInfo _FileLocation;
    /// <summary>
    /// Decrypted slot XML text that execute reads and passes to encodeXML.
    /// </summary>
    public string myXML;
    /// <summary>
    /// Compact text that goes into the QR code. encodeXML builds it, starting with v$ and ending
    /// with $$@.
    /// </summary>
    public string myXMLModified;
    /// <summary>
    /// Set by encodeXML to the circuit name and creator name joined by an underscore, for example
    /// Loop_Ana.
    /// </summary>
    public string finalName = string.Empty;
    private QRUtilitiesManager qrUtil;

    /// <summary>
    /// If the slot file is missing, nothing is encoded and the material keeps its texture.
    /// </summary>
    public void execute(Material materialquad)
    {
        

        // Read from where CircuitSlotManager writes it: the persistent data path on the mobile
        // platforms, dataPath/XML on the others.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The file name is Utilities.slotFileName, then the selected slot from
            // CircuitSlotManager, then .bin; slot 2 gives slotFileName + "2.bin".
            string pathXML = SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.slotFileName + CircuitSlotManager.Instance.getSlotSelected() + ".bin";
            _FileLocation = new FileInfo(pathXML);
            if (_FileLocation.Exists)
            {
                string srcFilePath = SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.slotFileName + CircuitSlotManager.Instance.getSlotSelected() + ".bin";

                StreamReader strmReader = File.OpenText(srcFilePath);
                myXML = strmReader.ReadToEnd();
                // The file holds encrypted text, and Utilities.Decrypt must yield the XML that
                // encodeXML parses.
                myXML = Utilities.Decrypt(myXML);
                strmReader.Close();
            }
        }
        else
        {
            // En el resto de plataformas el archivo del slot se lee desde el dataPath
            string pathXML = Application.dataPath + "/XML/" + Utilities.slotFileName + CircuitSlotManager.Instance.getSlotSelected() + ".bin";
            _FileLocation = new FileInfo(pathXML);
            if (_FileLocation.Exists)
            {
                string srcFilePath = Application.dataPath + "/XML/" + Utilities.slotFileName + CircuitSlotManager.Instance.getSlotSelected() + ".bin";
                StreamReader strmReader = File.OpenText(srcFilePath);
                myXML = strmReader.ReadToEnd();
                myXML = Utilities.Decrypt(myXML);
                strmReader.Close();
            }
        }

        if (myXML == null) return;
        // encodeXML rebuilds myXMLModified, so it must run before Encode reads that field.
        encodeXML(myXML);


        // Initializes the encoder
        IBarcodeEncoder qrEncoder = Barcode.GetEncoder(BarcodeType.QRCode);
        // Set QR code options
        qrEncoder.Options.Margin = 5;
        // Encodes the compact string rather than the XML, so the code carries fewer characters. On
        // failure the error is logged and the material keeps its current texture.
        EncodeResult qrResult = qrEncoder.Encode(myXMLModified, 1024, 1024);
        if (qrResult.Success)
        {


            newQR = qrResult.GetTexture();
            
            materialquad.mainTexture = newQR;


        }
        else
        {
            Debug.LogError(qrResult.ErrorMessage);
        }
    }

    /// <summary>
    /// Caches the utilities singleton; encodeXML needs it to translate the track piece values.
    /// </summary>
    void Start()
    {
        qrUtil = QRUtilitiesManager.Instance;
    }


    private void SaveTextureToFile(Texture2D texture, String fileName)
    {
        // In the Windows editor the PNG is written to the persistent data path and then moved into
        // its CosmicChallenge folder under a free name. The return keeps the other platform
        // branches from running.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            byte[] bytes = texture.EncodeToPNG();
            var file = File.Open(SceneManager.Instance.PERSISTENT_DATA_PATH + "\\" + fileName + ".png", FileMode.Create);
            var binary = new BinaryWriter(file);
            binary.Write(bytes);
            file.Close();
            DirectoryInfo CheckDir = Directory.CreateDirectory(SceneManager.Instance.PERSISTENT_DATA_PATH + "/CosmicChallenge/");
            string fileNamePng = SceneManager.Instance.PERSISTENT_DATA_PATH + "/CosmicChallenge/" + fileName + ".png";
            int countOfFiles = 0;
            // Finds a free name by adding a counter: if Track.png exists, the next try is Track
            // (1).png, then Track (2).png, and so on.
            while (File.Exists(fileNamePng))
            {
                countOfFiles++;
                fileNamePng = SceneManager.Instance.PERSISTENT_DATA_PATH + "/CosmicChallenge/" + fileName + " (" + countOfFiles + ").png";

            }
            File.Move(SceneManager.Instance.PERSISTENT_DATA_PATH + "\\" + fileName + ".png", fileNamePng);
            return;
        }

        // On iPhone no file is written.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }

        //create folder structure if not exist
        DirectoryInfo CheckDirRes = Directory.CreateDirectory(Application.dataPath + "/Resources/QR/");


        byte[] Dbytes = texture.EncodeToPNG();
        // Other platforms write the file under dataPath/Resources/QR first. It is then moved into
        // a second folder under dataPath, using the same counter scheme to find a free name.
        var rawdata = File.Open(Application.dataPath + "/Resources/QR/" + fileName + ".png", FileMode.Create);
        var capture = new BinaryWriter(rawdata);
        capture.Write(Dbytes);
        rawdata.Close();
        Directory.CreateDirectory(Application.dataPath + "/DalremexQR/");
        string filename = Application.dataPath + "/DalremexQR/" + fileName + ".png";
        int countOfFilesAlt = 0;
        while (File.Exists(filename))
        {
            countOfFilesAlt++;
            filename = Application.dataPath + "/DalremexQR/" + fileName + " (" + countOfFilesAlt + ").png";

        }

        File.Move(Application.dataPath + "/Resources/QR/" + fileName + ".png", filename);        
    }


    /// <summary>
    /// Parses the slot XML and rebuilds myXMLModified from the last obj element. The data,
    /// position, anglesalida and track children of each obj are read first. The header fields and
    /// pieces are then written in a fixed order, for example
    /// v$1n$3c$Loopr$Anad$...s$1e$2a$5p$0t$12.5x$0y$1.5z$-2g$90, then one $$piece$m...$t...$f...
    /// per piece and $$@ at the end.
    /// </summary>
    private void encodeXML(string xmlData)
    {
        //////////////////////////////////////////////////////////
        // CUSTOM COMPRESSION. WE NEED TO COMPRESS A LOT OF DATA TO KEEP THESE QRS VERY SIMPLE
        //
        // WE'RE USING v$ n$ c$ r$ d$ s$ e$ a$ p$ t$ x$ y$ z$ g$
        //
        // v - VERSION NUMBER OF THE FILE
        // n - SLOT NAME
        // c - CIRCUIT NAME
        // r - CREATOR NAME
        // d - DATE
        // s - PLAY/COMPLETE STATUS OF THE TRACK
        // e - ENVIRONMENT ID
        // a - ASSET
        // p - HOW MANY TIMES IT'S BEEN PLAYED BEFORE
        // t - TIMES TO WIN
        // x - x value of new postion
        // y - y value of new postion
        // z - z value of new postion
        // g - GRADO id of the inicial angle
        //
        // EACH TRACK PIECE STARTS WITH $$ FOLLOWED BY ITS NAME, $m MATERIAL, $t TRAP AND $f FENCE
        // THE TRACK ENDS WITH $$@
        ///////////////////////////////////////////////////////////

        XmlDocument myXml = new XmlDocument();
        // With no resolver, external entities and DTDs that the slot text refers to are not
        // fetched while loading.
        myXml.XmlResolver = null;

        myXml.Load(new StringReader(xmlData));
        string consulta = "//obj";
        XmlNodeList templatesList = myXml.SelectNodes(consulta);
        // The first obj element supplies the version. The XML must contain at least one obj, or
        // reading its attributes throws.
        XmlNode nodeinfo = templatesList[0];

        XmlNode versionD = nodeinfo.Attributes.GetNamedItem("v");

        float versionOP;
        if (versionD == null)
        {
            // A file without a v attribute is treated as version 1.0, which the header writes as
            // 1.
            versionOP = 1.0f;
        }
        else
        {
            // The slot file's values are read in the device's culture, as it writes them; the
            // code's times and position are written with a dot, as QRUtilitiesManager reads them.
            versionOP = Convert.ToSingle(versionD.Value);
        }

        // Declared outside the loop, so position and angle carry over between obj elements; a
        // missing position or anglesalida leaves them at 0 or at the previous value.
        Vector3 posAux = new Vector3(0, 0, 0);
        int m_auxRot = 0;
        int m;
        foreach (XmlNode templatenode in templatesList) //por cada una de las plantillas
        {
            //OBJETOS
            int nameInt = Convert.ToInt32(templatenode.Attributes.GetNamedItem("name").Value);

            // The header assignment below replaces myXMLModified, so this prefix does not reach
            // the final string, and with several obj elements only the last one's text remains.
            myXMLModified += "name";
            myXMLModified += nameInt;
            List<string> trackList = new List<string>();
            XmlNodeList templateItems = templatenode.ChildNodes;


            List<TrackData> trackNodes = new List<TrackData>();

            string id = string.Empty;
            // Defaults used when the data element has no cname or rname attribute.
            string nameCircuit = "circuit name";
            string nameCreator = "creator name";
            string date = string.Empty;
            string environmentID = string.Empty;
            string asset = string.Empty;
            string numPlayed = string.Empty;
            string state = string.Empty;

            List<float> times = new List<float>();
            foreach (XmlNode template in templateItems) //por cada plantilla de la lista de plantillas
            {
                if (template.Name == "data")
                {
                    XmlNodeList aux1 = template.ChildNodes;
                    // name, date, environmentID, asset and numPlayed are read without a null
                    // check, so a data element missing any of them throws.
                    id = template.Attributes.GetNamedItem("name").Value;
                    if (template.Attributes.GetNamedItem("cname") != null)
                    {
                        nameCircuit = template.Attributes.GetNamedItem("cname").Value;
                    }
                    if (template.Attributes.GetNamedItem("rname") != null)
                    {
                        nameCreator = template.Attributes.GetNamedItem("rname").Value;
                    }

                    date = template.Attributes.GetNamedItem("date").Value;
                    environmentID = template.Attributes.GetNamedItem("environmentID").Value;
                    asset = template.Attributes.GetNamedItem("asset").Value;
                    numPlayed = template.Attributes.GetNamedItem("numPlayed").Value;
                    if (template.Attributes.GetNamedItem("state") != null)
                    {
                        state = template.Attributes.GetNamedItem("state").Value;
                    }
                    foreach (XmlNode item2 in aux1) //para cada uno de los items en una plantilla
                    {
                        if (item2.Name == "Time")
                        {
                            // Each Time child adds one t$ entry. Times are parsed in the device
                            // culture here and written in the invariant culture later.
                            times.Add(Convert.ToSingle(item2.Attributes.GetNamedItem("time").Value));
                        }
                    }
                }

                // If several position elements exist, the last one wins, and the same holds for
                // anglesalida.
                if (template.Name == "position")
                {
                    float posX = Convert.ToSingle(template.Attributes.GetNamedItem("x").Value);
                    float posY = Convert.ToSingle(template.Attributes.GetNamedItem("y").Value);
                    float posZ = Convert.ToSingle(template.Attributes.GetNamedItem("z").Value);
                    posAux.x = posX;
                    posAux.y = posY;
                    posAux.z = posZ;
                }
                if (template.Name == "anglesalida")
                {
                    int m_rot = Convert.ToInt32(template.Attributes.GetNamedItem("angle").Value);
                    m_auxRot = m_rot;
                }
                // A TrackData is created for every child, but only track elements add it to
                // trackNodes.
                TrackData node = new TrackData();
                if (template.Name == "track")
                {
                    node.trackName = template.Attributes.GetNamedItem("name").Value;
                    node.material = Convert.ToInt32(template.Attributes.GetNamedItem("material").Value);
                    if (template.Attributes.GetNamedItem("trap") != null)
                    {
                        node.trap = template.Attributes.GetNamedItem("trap").Value;
                    }
                    else
                    {
                        // A piece without a trap attribute is written with trap 0.
                        node.trap = "0";
                    }
                    // A missing fence attribute or a fence of 0 is written as 1; any other value
                    // is parsed as an int.
                    if (template.Attributes.GetNamedItem("fence") != null && template.Attributes.GetNamedItem("fence").Value != "0")
                    {
                        if (template.Attributes.GetNamedItem("fence").Value == "0")
                        {
                            node.fence = 1;
                        }
                        else
                        {
                            node.fence = Convert.ToInt32(template.Attributes.GetNamedItem("fence").Value);
                        }
                    }
                    else
                    {
                        node.fence = 1;
                    }

                    trackNodes.Add(node);
                }
            }
            // An empty state gives -1. Convert.ToSByte throws if a non-empty state is not an
            // integer in the range -128 to 127.
            sbyte status = state != string.Empty ? Convert.ToSByte(state) : (sbyte)-1;
            // versionOP is written in the device culture, so a version of 1.5 becomes 1,5 on a
            // device whose decimal separator is a comma. An empty state puts e$ right after s$.
            myXMLModified = "v$" + versionOP + "n$" + nameInt.ToString() + "c$" + nameCircuit.ToString() + "r$" + nameCreator.ToString() + "d$" + date.ToString() +
                "s$" + state.ToString() + "e$" + environmentID + "a$" + asset.ToString() + "p$" + numPlayed.ToString();

            int i;
            for (i = 0; i < times.Count; i++)
            {
                myXMLModified += "t$" + ((float)times[i]).ToString(CultureInfo.InvariantCulture);
            }
            myXMLModified += "x$" + posAux.x.ToString(CultureInfo.InvariantCulture) + "y$" + posAux.y.ToString(CultureInfo.InvariantCulture) + "z$" + posAux.z.ToString(CultureInfo.InvariantCulture);
            // The angle is an int, so no culture applies to it.
            myXMLModified += "g$" + m_auxRot.ToString();
            // Each piece is written as $$name$mmaterial$ttrap$ffence, every value passed through
            // DalremexQRXMLTranslateString.
            for (m = 0; m < trackNodes.Count; m++)
            {
                myXMLModified += "$$";
                myXMLModified += qrUtil.DalremexQRXMLTranslateString(trackNodes[m].trackName);
                myXMLModified += "$m";
                myXMLModified += qrUtil.DalremexQRXMLTranslateString(trackNodes[m].material.ToString());
                myXMLModified += "$t";
                myXMLModified += qrUtil.DalremexQRXMLTranslateString(trackNodes[m].trap);
                myXMLModified += "$f";
                myXMLModified += qrUtil.DalremexQRXMLTranslateString(trackNodes[m].fence.ToString());
            }
            // $$@ marks the end of the piece list, even when there are no pieces.
            myXMLModified += "$$@";
            // finalName uses the raw names, not the translated piece values.
            finalName = nameCircuit + "_" + nameCreator;
        }
    }

    // Update Android DCIM folder
    private void updateAndroidGallery(string filenamepath)
    {
        // isInEditor is a local constant set to false, so the Java call is always attempted.
        bool isInEditor = false;
        if (!isInEditor)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls the updategallery method of the current Unity activity with the file
                    // path; that method runs on the Java side.
                    jo.Call("updategallery", filenamepath);
                }
            }
        }


    }
}
