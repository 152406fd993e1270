using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// One rewarded-video network. PubliVideosManager keys the providers by name, starts them, and
/// shows a video from the first one with content; a video watched to the end runs the manager's
/// pending reward through CallMethod.
/// </summary>
public class VideoProvider
{
	public string name;
	//zone (placement) the videos are asked for
	public string zone;
	//the provider only offers videos while its cycle is enabled
	public bool bEnabled = true;

	public VideoProvider(string name, string zone)
	{
		this.name = name;
		this.zone = zone;
	}

	//connect with the network
	public virtual void Start()
	{
		Advertisement.Initialize(name);
	}

	public virtual void enable()
	{
		bEnabled = true;
	}

	public virtual void disable()
	{
		bEnabled = false;
	}

	public virtual bool isConnectedWithProvider()
	{
		return Advertisement.isInitialized;
	}

	public virtual bool isContentAvailable()
	{
		return bEnabled && isConnectedWithProvider() && Advertisement.IsReady(zone);
	}

	public virtual void ShowVideo()
	{
		Advertisement.Show(zone, OnVideoFinished);
	}

	//only a video watched to the end gives the reward
	protected virtual void OnVideoFinished(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			PubliVideosManager.Instance.CallMethod();
		}
	}
}
