/*
 * Loads the saved circuit slots at scene start. For each slot number from 1 to numSlots it builds
 * a path from a base name plus the number and ".bin". It reads each file that exists, decrypts it,
 * parses it into a CircuitSlot and registers it with CircuitSlotManager. If the file is missing,
 * null is registered under that number instead.
 */
using UnityEngine;
using System;
using System.IO;

public class ParserXMLTrack : MonoBehaviour
{
	void Start() 
    {
		string xmlData = string.Empty;
		
		int numslot = CircuitSlotManager.Instance.numSlots;
		
		string pathtofile;
		// On iPhone and Android the files live in the persistent data path; on other platforms
		// they live in an XML folder inside the application data path.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{	
			pathtofile = SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.slotFileName;
			
		}
		else 
		{
			pathtofile = Application.dataPath + "/XML/" + Utilities.slotFileName;
		}
		for(int jj = 1; jj <= numslot; jj++)
		{
			FileInfo theSourceFile = null;
			string tempPath = pathtofile + jj.ToString() + ".bin";
			theSourceFile = new FileInfo(tempPath);
			
			///si existe el fichero 
			if (theSourceFile != null && theSourceFile.Exists)
			{
				StreamReader reader = File.OpenText(tempPath);
				xmlData =  reader.ReadToEnd();
				reader.Close();
				xmlData = Utilities.Decrypt(xmlData);
				CircuitSlot slot = Utilities.ParseTrackXML(xmlData);
				// The slot is keyed by the number parsed from its own name, not by jj, so the name
				// must be an integer string.
				CircuitSlotManager.Instance.addCircuitSlot(Convert.ToInt32(slot.getName()), slot);
			}
			//sino, le metemos un circuitSlot vacio 
			else if (jj != numslot + 1)
			{
				CircuitSlotManager.Instance.addCircuitSlot(jj, null);
			}
		}
	}
}
