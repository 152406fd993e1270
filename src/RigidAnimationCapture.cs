/*
 * Samples the pose of racer 0 with timestamps, records checkpoint times, and turns a recording
 * into ghost data. Start binds the ship transform, and FixedUpdate adds samples while capture is
 * enabled and under the time limit. resetTimer starts a new recording. updateGhost and
 * updateGhostTournament may first store the current lists as the "Best" lists. They then build
 * myBestXML from those Best lists, write it to a file, and pass the current lists to
 * RigidAnimationLauncher before starting fresh lists. Order matters: saveArraysXML reads only the
 * Best lists, so whatever saveArrays last stored is what gets written.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Samples the player's ship pose every 0.05 s while capture is enabled and writes it out as a
/// replay ghost, encrypted unless ghostType is "Dalremex".
/// </summary>
public class RigidAnimationCapture : MonoBehaviour
{
	public string ghostType;

	public string ghostNum = string.Empty;

	public string ghostLevelName;

	public Transform nave;

	public CollisionTriggerControl ctcNave;

	public GameObject ghostLauncher;

	public float timerCapture;

	public bool bCaptureAvaliable;

	private bool bCaptureExceed;

	/// <summary>
	/// 900 seconds (15 minutes). Once timerCapture passes it, capture stays off, because
	/// bCaptureExceed is cleared only in Start.
	/// </summary>
	private float exceedTime = 15f * 60f;

	public string ghostRivalName = string.Empty;

	private List<float> timeVector;

	private List<Vector3> position;

	private List<Quaternion> rotation;

	public List<float> timerCheckPoint;

	private int lastTimerCheckPointIndex;

	private float totalTime;

	private StreamWriter capture;

	private FileInfo fileInf;

	/// <summary>
	/// Null until saveArraysXML first runs, so GetMyBestXML(true) needs a save to have happened
	/// first.
	/// </summary>
	public StringBuilder myBestXML;

	public List<float> timeVectorBest;

	private List<Vector3> positionBest;

	private List<Quaternion> rotationBest;

	private List<float> timerCheckPointBest;

	private int lastTimerCheckPointIndexBest;

	private int times;

	private float timeWait;

	private bool bSavingXML;

	private void Update()
	{
	}

	private void Start()
	{
		bCaptureExceed = false;
		// The ship is the vehicle child named after racer 0. Its root's CollisionTriggerControl is
		// given a reference to this capture.
		if (RacerManager.Instance.getRacer(0) != null && RacerManager.Instance.getRacer(0).getName() != null)
		{
			string name = RacerManager.Instance.getRacer(0).getName();
			nave = RacerManager.Instance.getRacer(0).getVehicle().transform.FindChild(name);
			ctcNave = nave.root.GetComponent<CollisionTriggerControl>();
			ctcNave.rigidAnimationGhost = GetComponent<RigidAnimationCapture>();
		}
		timeVector = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();
		timerCheckPoint = new List<float>();
	}

	private void FixedUpdate()
	{
		if (!bCaptureExceed && timerCapture > exceedTime)
		{
			bCaptureExceed = true;
		}
		if (!bCaptureAvaliable || bCaptureExceed)
		{
			return;
		}
		Racer racer = RacerManager.Instance.getRacer(0);
		if (racer == null || racer.getName() == null)
		{
			return;
		}
		string name = racer.getName();
		// The transform is looked up again on every step, so a replaced vehicle is still followed.
		nave = racer.getVehicle().transform.FindChild(name);
		// timerCapture advances only while capturing, so the timestamps measure capture time, not
		// scene time.
		timerCapture += Time.deltaTime;
		timeWait += Time.deltaTime;
		// timeWait is reset to 0, not reduced by 0.05, so the overshoot is dropped. With
		// 0.02-second steps, the sum reaches 0.06 on the third step and a sample is taken every
		// 0.06 seconds.
		if (timeWait >= 0.05)
		{
			times++;
			float x = nave.position.x;
			float y = nave.position.y;
			float z = nave.position.z;
			// Rounds to three decimals, so 12.34567 becomes 12.346, which shortens the numbers in
			// the XML.
			x = Mathf.Round(x * 1000f) / 1000f;
			y = Mathf.Round(y * 1000f) / 1000f;
			z = Mathf.Round(z * 1000f) / 1000f;
			float rx = nave.rotation.x;
			float ry = nave.rotation.y;
			float rz = nave.rotation.z;
			float w = nave.rotation.w;
			rx = Mathf.Round(rx * 1000f) / 1000f;
			ry = Mathf.Round(ry * 1000f) / 1000f;
			rz = Mathf.Round(rz * 1000f) / 1000f;
			w = Mathf.Round(w * 1000f) / 1000f;
			timeVector.Add(timerCapture);
			position.Add(new Vector3(x, y, z));
			rotation.Add(new Quaternion(rx, ry, rz, w));
			timeWait = 0f;
		}
	}

	public void updateGhost(bool saveInFile, bool bOnly1Lap = false)
	{
		if (bCaptureAvaliable && !bCaptureExceed)
		{
			// When saving to a file without bOnly1Lap, the Best lists are not updated, so the file
			// is written from lists stored by an earlier call.
			if (!saveInFile || bOnly1Lap)
			{
				saveArrays();
			}
			CreateXML(saveInFile);
		}
	}

	public void updateGhostTournament(bool saveInfile)
	{
		if (bCaptureAvaliable && !bCaptureExceed)
		{
			saveArrays();
			CreateXMLTournament(saveInfile);
		}
	}

	/// <summary>
	/// With validGhost false, the result holds only the header and the total time. For example, a
	/// record of 62.5 gives &lt;tot totT ="62.5"&gt;&lt;/tot&gt; and no samples.
	/// </summary>
	public string GetMyBestXML(bool validGhost = true, float record = 0f)
	{
		if (validGhost)
		{
			return myBestXML.ToString();
		}
		SkinSelector component = nave.root.GetComponent<SkinSelector>();
		string text = "<gh n=\"GenericGhost\" mod=\"" + nave.name + "\" sk=\"" + component.skinSelected + "\" rgb=\"" + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()] + "\">\r\n";
		text = text + "<tot totT =\"" + record + "\"></tot>";
		return text + "\n\n" + "</gh>\r\n";
	}

	/// <summary>
	/// Seeds the new recording with the current unrounded pose at time 0. timeWait is not reset.
	/// </summary>
	public void resetTimer()
	{
		timerCapture = 0f;
		timeVector = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();
		timerCheckPoint = new List<float>();
		lastTimerCheckPointIndex = 0;
		float x = nave.position.x;
		float y = nave.position.y;
		float z = nave.position.z;
		float rx = nave.rotation.x;
		float ry = nave.rotation.y;
		float rz = nave.rotation.z;
		float w = nave.rotation.w;
		timeVector.Add(timerCapture);
		position.Add(new Vector3(x, y, z));
		rotation.Add(new Quaternion(rx, ry, rz, w));
	}

	public void AddCheckPointTime()
	{
		timerCheckPoint.Add(timerCapture);
	}

	private void CreateXML(bool saveInFile)
	{
		if (saveInFile)
		{
			// The Dalremex key is the default for any other ghostType.
			float record = PlayerPrefs.GetFloat("GhostRecordDalremex" + ghostNum);
			if (ghostType == "Dalremex")
			{
				record = PlayerPrefs.GetFloat("GhostRecordDalremex" + ghostNum);
			}
			else if (ghostType == "User")
			{
				record = PlayerPrefs.GetFloat("GhostRecordUser" + ghostNum);
			}
			float x = nave.position.x;
			float y = nave.position.y;
			float z = nave.position.z;
			float rx = nave.rotation.x;
			float ry = nave.rotation.y;
			float rz = nave.rotation.z;
			float w = nave.rotation.w;
			// A final sample uses the stored record time and the current pose, so the ghost ends
			// at the record. A missing PlayerPrefs key gives 0.
			timeVector.Add(record);
			position.Add(new Vector3(x, y, z));
			rotation.Add(new Quaternion(rx, ry, rz, w));
			StartCoroutine(saveArraysXML(record, 0));
		}
		// Only the Dalremex and User types hand the lists to the launcher. The last timestamp is
		// used as the length, so timeVector must not be empty.
		if (ghostType == "Dalremex")
		{
			ghostLauncher.GetComponent<RigidAnimationLauncher>().resetWithoutSaving(timeVector, position, rotation, timerCheckPoint, timeVector[timeVector.Count - 1]);
		}
		else if (ghostType == "User")
		{
			ghostLauncher.GetComponent<RigidAnimationLauncher>().resetWithoutSaving(timeVector, position, rotation, timerCheckPoint, timeVector[timeVector.Count - 1]);
		}
		// The fields get new lists, so the launcher's lists are not changed by later sampling.
		// timerCheckPoint is kept until resetTimer.
		timeVector = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();
	}

	private void CreateXMLTournament(bool saveInFile)
	{
		// The total time written is the racer's best stage time rather than a stored record.
		float bestTimeStage = RacerManager.Instance.getRacer(0).getBestTimeStage();
		StartCoroutine(saveArraysXML(bestTimeStage, 1, saveInFile));
		ghostLauncher.GetComponent<RigidAnimationLauncher>().resetWithoutSaving(timeVector, position, rotation, timerCheckPoint, timeVector[timeVector.Count - 1]);
		timeVector = new List<float>();
		position = new List<Vector3>();
		rotation = new List<Quaternion>();
	}

	private IEnumerator saveArraysXML(float record, int Mode, bool saveFileTournamentGhost = false)
	{
		// The body has a single yield at its end, so Unity runs the whole write before
		// StartCoroutine returns. bSavingXML is therefore true only during that call.
		bSavingXML = true;
		GameObject loading = Object.Instantiate(Resources.Load("GUI/LoadingCircleSaving"), Vector3.zero, Quaternion.identity) as GameObject;
		SkinSelector sks = nave.root.GetComponent<SkinSelector>();
		string temp = "<gh n=\"GenericGhost\" mod=\"" + nave.name + "\" sk=\"" + sks.skinSelected + "\" rgb=\"" + NaveSelectionManager.Instance.naveSelectedRGB[NaveSelectionManager.Instance.GetNaveSelectedInt()] + "\">\r\n";
		myBestXML = new StringBuilder(temp);
		myBestXML.Append("\n");
		for (int i = 0; i < positionBest.Count; i++)
		{
			myBestXML.Append("\t");
			myBestXML.Append("<t t =\"" + timeVectorBest[i] + "\"></t>\r\n");
			myBestXML.Append("\t");
			myBestXML.Append("<p x =\"" + positionBest[i].x + "\" y =\"" + positionBest[i].y + "\" z =\"" + positionBest[i].z + "\"></p>\r\n");
			myBestXML.Append("\t");
			myBestXML.Append("<r x =\"" + rotationBest[i].x + "\" y =\"" + rotationBest[i].y + "\" z =\"" + rotationBest[i].z + "\" w =\"" + rotationBest[i].w + "\"></r>\r\n");
			// Checkpoint j is written after sample j while checkpoints remain. For example, 3
			// checkpoints and 10 samples put c entries after samples 0, 1 and 2. The index is
			// reset only by saveArrays, so a later run without it writes no c entries.
			if (lastTimerCheckPointIndexBest + 1 <= timerCheckPointBest.Count && timerCheckPointBest.Count > 0)
			{
				myBestXML.Append("\t");
				myBestXML.Append("<c t =\"" + timerCheckPointBest[lastTimerCheckPointIndexBest] + "\"></c>\r\n");
				lastTimerCheckPointIndexBest++;
			}
		}
		myBestXML.Append("<tot totT =\"" + record + "\"></tot>");
		myBestXML.Append("\n");
		myBestXML.Append("\n");
		myBestXML.Append("</gh>\r\n");
		switch (Mode)
		{
		case 0:
		{
			FileInfo fileInfo;
			// iOS and Android write under the persistent data path and build the same names; other
			// platforms write under Application.dataPath/XML. Dalremex writes a plain .xml named
			// "ghost"+level+type, and other types write a .bin file named with
			// Utilities.ghostFileName.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					if (ghostType == "Dalremex")
					{
						fileInfo = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/XML/ghost" + ghostLevelName + ghostType + ".xml");
					}
					else
					{
						fileInfo = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.ghostFileName + ghostLevelName + ghostType + ".bin");
					}
				}
				else if (ghostType == "Dalremex")
				{
					fileInfo = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/XML/ghost" + ghostLevelName + ghostType + ".xml");
				}
				else
				{
					fileInfo = new FileInfo(SceneManager.Instance.PERSISTENT_DATA_PATH + "/" + Utilities.ghostFileName + ghostLevelName + ghostType + ".bin");
				}
			}
			else if (ghostType == "Dalremex")
			{
				fileInfo = new FileInfo(Application.dataPath + "/XML/ghost" + ghostLevelName + ghostType + ".xml");
			}
			else
			{
				fileInfo = new FileInfo(Application.dataPath + "/XML/" + Utilities.ghostFileName + ghostLevelName + ghostType + ".bin");
			}
			StreamWriter streamWriter = fileInfo.CreateText();
			// Every type other than Dalremex is passed through Utilities.Encrypt before being
			// written.
			if (ghostType != "Dalremex")
			{
				string encryptedXml = Utilities.Encrypt(myBestXML.ToString());
				streamWriter.Write(encryptedXml);
				streamWriter.Close();
			}
			else
			{
				streamWriter.Write(myBestXML);
				streamWriter.Close();
			}
			break;
		}
		case 1:
			// Mode 1 writes only when asked, always to ghostTournament.xml under
			// Application.dataPath, without encryption.
			if (saveFileTournamentGhost)
			{
				FileInfo fileInfo = new FileInfo(Application.dataPath + "/XML/ghostTournament.xml");
				StreamWriter streamWriter = fileInfo.CreateText();
				streamWriter.Write(myBestXML);
				streamWriter.Close();
			}
			break;
		}
		Object.Destroy(loading);
		bSavingXML = false;
		yield return null;
	}

	public bool isSavingXML()
	{
		return bSavingXML;
	}

	private void saveArrays()
	{
		// Assigns references, not copies. In CreateXML with bOnly1Lap, the final record sample is
		// therefore added to these same lists before they are written.
		timeVectorBest = timeVector;
		positionBest = position;
		rotationBest = rotation;
		timerCheckPointBest = timerCheckPoint;
		lastTimerCheckPointIndexBest = lastTimerCheckPointIndex;
	}
}
