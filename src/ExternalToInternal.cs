/*
 * Acts as a startup gate that settles which saved progress to keep before the next scene loads. On
 * Android with external write permission, ExternalInternalComparation reads the progress file from
 * both the internal and external data paths. When both exist it shows an account-choice GUI, and
 * ChoseInternalSaveFileProgress or ChoseExternalSaveFileProgress then erases the external files or
 * moves them into internal storage. In every other case Start sets `pass` at once. Update loads
 * the next scene once `pass` is set and the language data has loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

using System;
using System.IO;
using System.Xml;

public class ExternalToInternal : MonoBehaviour 
{
	/// <summary>
	/// Polled by Update; stays false only while the choice GUI waits for one of the Chose methods.
	/// </summary>
	bool pass;
	protected GameObject GUI;

	SaveFileInfo internalSI;
	SaveFileInfo externalSI;
	/// <summary>
	/// Raw file text is kept so passExternalToInternal can write the external progress without
	/// reading it again.
	/// </summary>
	string dataInternal;
	string dataExternal;
	

	void Start()
	{
		internalSI = null;
		externalSI = null;

		// Other platforms skip the comparison and proceed immediately.
		if(Application.platform == RuntimePlatform.Android)
		{		
			if(Utilities.HavePermissionWriteExternalStorage())
			{
				// True means both saves exist and the GUI is waiting, so `pass` is left false
				// here.
				if(ExternalInternalComparation())
				{
					Debug.Log("");
				}
				else
				{
					Debug.Log ("");
					pass = true;
				}
			}
			else
			{
				pass = true;
				Debug.Log ("");
			}
			
		}
		else
		{
			Debug.Log ("");
			pass = true;
		}
	}

	void Update()
	{
		// The scene loads only after both the save choice is settled and LanguageManager reports
		// its data loaded.
		if (pass && LanguageManager.Instance.getLoaded()) 
		{
			SceneManager.LoadScene ("Dalremex");
		}
	}



	
	bool ExternalInternalComparation()
	{
		string internalPath = Utilities.GetInternalDataPath() + "/" + Utilities.progressFileName;
		string externalPath = Utilities.GetExternalDataPath() + "/" + Utilities.progressFileName;

		string fileinternalPath = internalPath+".bin";
		FileInfo fileInternalInfo = new FileInfo(fileinternalPath);

		string fileexternalPath = externalPath+".bin";
		FileInfo fileExternalInfo = new FileInfo(fileexternalPath); 

		if(fileInternalInfo.Exists)
		{
			StreamReader reader = File.OpenText(fileinternalPath);
			dataInternal = reader.ReadToEnd();
			reader.Close();
		}

		if(fileExternalInfo.Exists)
		{
			StreamReader reader = File.OpenText(fileexternalPath);
			dataExternal = reader.ReadToEnd();
			reader.Close();	
		}

		// Four cases: both files present shows the GUI and returns true; internal only keeps it;
		// external only copies it inside now; neither starts fresh. All but the first return
		// false, so Start sets `pass`.
		if(fileInternalInfo.Exists && fileExternalInfo.Exists)
		{
			internalSI = new SaveFileInfo();
			externalSI = new SaveFileInfo();
			// Files are stored encrypted and are decrypted only for display; the copies written
			// later keep the raw encrypted text.
			internalSI.LoadSaveFileInfo(Utilities.Decrypt(dataInternal));
			externalSI.LoadSaveFileInfo(Utilities.Decrypt(dataExternal));


			// Any earlier GUI is destroyed first so only one choice screen exists.
			if(GUI)
			{
				Destroy(GUI);
			}
			
			GUI = Instantiate(Resources.Load("GUI/Accounts2")) as GameObject;
			// Kept across scene loads; the Chose methods destroy it.
			DontDestroyOnLoad(GUI);
			
			// The prefab must contain children named "LocalAccount" and "RemoteAccount".
			internalSI.SetValuesOnGUI(GUI.transform.FindChild("LocalAccount"), false);
			externalSI.SetValuesOnGUI(GUI.transform.FindChild("RemoteAccount"), false);
			return true;
		}
		else if(fileInternalInfo.Exists)
		{
			return false;
		}
		else if(fileExternalInfo.Exists)
		{
			passExternalToInternal();
			return false;
		}
		else
		{
			Debug.Log("no hay ningún progreso seguimos");
			return false;
		}

	}

	public void ChoseInternalSaveFileProgress()
	{
		if(GUI)
		{
			Destroy(GUI);
		}
		eraseExternal();
		pass = true;
	}

	public void ChoseExternalSaveFileProgress()
	{
		if(GUI)
		{
			Destroy(GUI);
		}
		
		passExternalToInternal();
		pass = true;
	}


	/// <summary>
	/// Relies on dataExternal having been read by ExternalInternalComparation; the external
	/// progress file is deleted before its text is written over the internal one.
	/// </summary>
	void passExternalToInternal()
	{

		string internalPath = Utilities.GetInternalDataPath() + "/" + Utilities.progressFileName + ".bin";
		string externalPath = Utilities.GetExternalDataPath() + "/" + Utilities.progressFileName + ".bin";
		File.Delete(externalPath);
		StreamWriter sw;
		FileInfo file = new FileInfo(internalPath);
		sw = file.CreateText(); 
		sw.Write(dataExternal);
		sw.Close();


		//////////////////////
		/// slot files
		//////////////////////
		string slotInternalPath = Utilities.GetInternalDataPath() + "/" + Utilities.slotFileName;
		string slotExternalPath = Utilities.GetExternalDataPath() + "/" + Utilities.slotFileName;

		

		//first erase 
		for(int i=1; i<=20; ++i)
		{
			string internalPathSlots = slotInternalPath+i+".bin";
			FileInfo fileInternalInfo = new FileInfo(internalPathSlots);
			
			if(fileInternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(internalPathSlots);
				string dataSlot = reader.ReadToEnd();
				reader.Close();
				
				//erase
				File.Delete(internalPathSlots);
				
			}
		}

		//first step:read from external files and save to internal
		for(int i=1; i <= 20; ++i)
		{
			string externalPathSlots = slotExternalPath+i+".bin";
			FileInfo fileExternalInfo = new FileInfo(externalPathSlots);
			
			if(fileExternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(externalPathSlots);
				string dataSlot = reader.ReadToEnd();
				reader.Close();	
				
				// Each external slot is deleted as soon as it has been read, then written to the
				// same-numbered internal path.
				File.Delete(externalPathSlots);
				
				string aux = slotInternalPath+i+".bin";
				
				StreamWriter sw2;
				FileInfo file2 = new FileInfo(aux);
				sw2 = file2.CreateText(); 
				sw2.Write(dataSlot);
				sw2.Close();
			}
		}



		
		//////////////////////
		/// ghost files
		//////////////////////
		string ghostInternalPath = Utilities.GetInternalDataPath() + "/" + Utilities.ghostFileName;
		string ghostExternalPath = Utilities.GetExternalDataPath() + "/" + Utilities.ghostFileName;
		
		//first erase 
		for(int i=1; i<=20; ++i)
		{
			
			// Ghost files follow ghostFileName + i + "User.bin", e.g. number 3 gives "…3User.bin",
			// with the same clear-then-copy order as the slots.
			string internalPathGhosts = ghostInternalPath+i+"User.bin";
			FileInfo fileInternalInfo = new FileInfo(internalPathGhosts);
			if(fileInternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(internalPathGhosts);
				string dataGhost = reader.ReadToEnd();
				reader.Close();
				
				//erase
				File.Delete(internalPathGhosts);
			}
		}
		

		//first step:read from external files and save to internal
		for(int i=1; i<=20; ++i)
		{
			
			string externalPathGhost = ghostExternalPath+i+"User.bin";
			FileInfo fileExternalInfo = new FileInfo(externalPathGhost);
			
			if(fileExternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(externalPathGhost);
				string dataGhost = reader.ReadToEnd();
				reader.Close();	
				
				File.Delete(externalPathGhost);
				
				string aux = ghostInternalPath+i+"User.bin";
				StreamWriter sw2;
				FileInfo file2 = new FileInfo(aux);
				sw2 = file2.CreateText(); 
				sw2.Write(dataGhost);
				sw2.Close();
			}
			
		}
	}
	
	/// <summary>
	/// Removes the external progress file and external slots and ghosts 1..20, leaving internal
	/// files as they are.
	/// </summary>
	void eraseExternal() 
	{
		string externalPath = Utilities.GetExternalDataPath() + "/" + Utilities.progressFileName + ".bin";
		File.Delete(externalPath);


		string slotExternalPath = Utilities.GetExternalDataPath() + "/" + Utilities.slotFileName;
		//erase
		for(int i=1; i <= 20; ++i)
		{
			string externalPathSlots = slotExternalPath+i+".bin";
			FileInfo fileExternalInfo = new FileInfo(externalPathSlots);
			
			if(fileExternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(externalPathSlots);
				string dataSlot = reader.ReadToEnd();
				reader.Close();	
				
				File.Delete(externalPathSlots);
			}
		}

		string ghostExternalPath = Utilities.GetExternalDataPath() + "/" + Utilities.ghostFileName;
		//erase
		for(int i=1; i<=20; ++i)
		{
			
			string externalPathGhost = ghostExternalPath+i+"User.bin";
			FileInfo fileExternalInfo = new FileInfo(externalPathGhost);
			
			if(fileExternalInfo.Exists)
			{
				StreamReader reader = File.OpenText(externalPathGhost);
				string dataGhost = reader.ReadToEnd();
				reader.Close();	
				
				File.Delete(externalPathGhost);
			}
			
		}
	}
	
	/// <summary>
	/// Parses XML with external resolution turned off and reads the first playerInfo element, which
	/// must exist. It returns the externalToInternalAvailable attribute of
	/// xmlVersionInfo/xmlVersion as a bool, or true when that attribute is missing.
	/// Convert.ToBoolean accepts "true"/"false" in any case and throws on other text.
	/// </summary>
	bool didBeforeFunction(string data)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(new StringReader(data));
		string xpath = "//playerInfo";
		XmlNodeList nodeList = doc.SelectNodes(xpath);
		nodeList = (nodeList[0]).ChildNodes;
		foreach (XmlNode node in nodeList) 
		{
			if (node.Name == "xmlVersionInfo") 
			{ 
				XmlNode newNode = node.SelectSingleNode("xmlVersion"); 
				if(newNode.Attributes.GetNamedItem("externalToInternalAvailable") != null)
				{
					bool available =  Convert.ToBoolean(newNode.Attributes.GetNamedItem("externalToInternalAvailable").Value);
					return available;
				}
			}
		}
		return true;	
	}
	
}
