using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Audio manager.
/// Is used to play all audio in the game, music, SFX and engines.
/// </summary>
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// The types of the events in the game.
	/// Used to play SFX that are important and should play when the game is over or other action is being made.
	/// </summary>
	public enum EventsType{
		Button = 0,
		CheckPoint = 1,
		LastLap = 2,
		CountDown = 3,
		Respawn = 4,
		CountDownCritical = 5,
		count321 = 6,
		coins = 7,
		newChallengePath = 8,
		newChallenge = 9,
		medal = 10,
		generalUnlock = 11,
		basicUnlock = 12,
		rareUnlock = 13,
		specialUnlock = 14,
		mysticUnlock = 15,
		DesRespawn = 16,
		superMedal = 17,
        vsScreenBackground = 18,
        RespawnEvent = 19,
        vsScreenEffect1 = 20,
        vsScreenEffect2 = 21,
        vsScreenEffect3 = 22,
    }

    /// <summary>
    /// The music types of the game.
    /// </summary>
    [SerializeField]
	public enum MusicType{None , Menu, GhostVS, GhostInfinite, SurvivalTime, SurvivalRace, SingleRace, Event, Editor, EndRace}

	/// <summary>
	/// The engine clips for ships and walkers.
	/// All of the ships have the same SFX depending of the engine type.
	/// </summary>
	public AudioClip	[]Corvus, Draco, Harpoon, LynX, Pegasus, Saturn, Stoner, Volans, Mars, TurboSled;

	/// <summary>
	/// The choque SFX.
	/// </summary>
	public AudioClip	choque;

	/// <summary>
	/// The roce SFX loops.
	/// </summary>
	public AudioClip	[]roceLoops;

	/// <summary>
	/// The punishment valla loops.
	/// </summary>
	public AudioClip	[]punishmentVallaLoops;

	/// <summary>
	/// The punishment pista loops.
	/// </summary>
	public AudioClip	[]punishmentPistaLoops;

	/// <summary>
	/// The spark clips.
	/// </summary>
	public AudioClip	[]sparkClips;

	/// <summary>
	/// The supersalida OK clip.
	/// </summary>
	public AudioClip supersalidaOKClip;

	/// <summary>
	/// The supersalida fail clip.
	/// </summary>
	public AudioClip supersalidaFailClip;

	/// <summary>
	/// The despegue supersalida clip.
	/// </summary>
	public AudioClip despegueSupersalida;

	/// <summary>
	/// The audio sources to reproduce the SFX.
	/// </summary>
	public AudioSource FXInstant, FXRespawn, Music, MusicEvent, FXLoop;

	/// <summary>
	/// The button SFX.
	/// </summary>
	public AudioClip []Buttons;

	/// <summary>
	/// The event SFX.
	/// </summary>
	public AudioClip []EventFX;

	/// <summary>
	/// The menu music.
	/// </summary>
	public AudioClip []MenuMusic;

	/// <summary>
	/// The editor music.
	/// </summary>
	public AudioClip []EditorMusic;

	/// <summary>
	/// The event music.
	/// </summary>
	public AudioClip []EventMusic;

	/// <summary>
	/// The ghost vs music.
	/// </summary>
	public AudioClip []GhostVSMusic;

	/// <summary>
	/// The ghost infinite music.
	/// </summary>
	public AudioClip []GhostInfiniteMusic;

	/// <summary>
	/// The survival time music.
	/// </summary>
	public AudioClip []SurvivalTimeMusic;

	/// <summary>
	/// The survival race music.
	/// </summary>
	public AudioClip []SurvivalRaceMusic;

	/// <summary>
	/// The single race music.
	/// </summary>
	public AudioClip []SingleRaceMusic;

	/// <summary>
	/// The end race music.
	/// </summary>
	public AudioClip []EndRaceMusic;

	/// <summary>
	/// The actual music. It is in public only to be seen on the inspector.
	/// </summary>
	public MusicType actualMusic;//public pero se tiene significado al menos este que es el music actual
	private OptionsVolume optionsVol;
	/// <summary>
	/// Set only in Start; callers reading Instance before this component's Start has run get null.
	/// </summary>
	private static AudioManager _instance;
	private string	lastSong = string.Empty;

	/// <summary>
	/// The count321_before.
	/// </summary>
	private bool		count321B;

	/// <summary>
	/// The b fade after intro avaliable.
	/// </summary>
	private bool		bFadeAfterIntroAvaliable;

	/// <summary>
	/// The music to change after intro.
	/// </summary>
	private MusicType	musicToChangeAfterIntro;

	AudioManager(){}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AudioManager Instance
	{
		get{return _instance;}
	}

	// Use this for initialization
	void Start () {
		// The singleton is assigned in Start rather than Awake, so other scripts must not use
		// Instance from their own Awake. A second AudioManager overwrites it.
		_instance = GetComponent <AudioManager>();
		transform.name = "(Singleton)" + this.transform.name;    
		// Preloads a menu clip on the Music source before the first fade, so the fade-in has a
		// clip even when actualMusic begins as a mode that picks no clip.
		Music.clip = MenuMusic [UnityEngine.Random.Range (0, MenuMusic.Length)];
		// Runs with actualMusic compared to itself, so only the race modes restart here; Menu,
		// Editor, EndRace and None start no coroutine.
		changeMusic (actualMusic);
		optionsVol = GetComponent <OptionsVolume> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame. A muteVolume of exactly 0 pauses the music sources; any other value
		// unpauses them, so a source that was stopped rather than paused stays silent.
		if (optionsVol.muteVolume == 0) {
			if (Music.isPlaying)
				Music.Pause ();
			if (MusicEvent.isPlaying)
				MusicEvent.Pause ();
			if (FXRespawn.isPlaying)
				FXRespawn.Pause ();
		} else {
			// UnPause is called every frame while a source is not playing; on a source that was
			// never paused it has no effect.
			if (!Music.isPlaying)
				Music.UnPause ();
			if (!MusicEvent.isPlaying)
				MusicEvent.UnPause ();
			if (!FXRespawn.isPlaying)
				FXRespawn.UnPause ();
		}
	}

	/// <summary>
	/// Plays the FX.
	/// </summary>
	/// <param name="a">The type value of the EventsType values.</param>
	public void playFX(EventsType a){
		switch (a) {
		case EventsType.Button:
			// Random.Range with int arguments excludes the upper bound, so every entry of Buttons
			// can be chosen. An empty Buttons array makes this index throw.
			AudioClip button = Buttons [UnityEngine.Random.Range (0, Buttons.Length)];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button);
			break;
		case EventsType.CheckPoint:
			// EventFX is indexed by fixed slots, not by the enum value: CheckPoint is 0 but
			// Respawn is 14 and count321 is 4. The inspector array must keep this slot order and
			// hold at least 21 clips.
			button = EventFX [0];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.LastLap:
			button = EventFX [1];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button);
			break;
		case EventsType.CountDown:
			button = EventFX [2];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.1f);
			break;
		case EventsType.CountDownCritical:
			button = EventFX [3];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.1f);
			break;
		case EventsType.Respawn:
			// Respawn goes through the FXRespawn source, so it pauses with mute and fades with the
			// music; RespawnEvent plays the same slot as a one-shot on FXInstant.
			button = EventFX [14];
			FXInstant.spatialBlend = 0;
			// The second argument is a DSP time, not a delay. 0.5 is already past once the audio
			// clock has run half a second, so playback starts right away.
			playInstantMusic(button, 0.5f, 1);
			break;
		case EventsType.count321:
			button = EventFX [4];
			FXInstant.spatialBlend = 0;
			// Arms the deferred mode music. Any fadeMusic or resetMusic that finishes before the
			// 3.5 s wait ends clears this flag and cancels the switch.
			bFadeAfterIntroAvaliable = true;
			playInstantMusic(button, 00f, 1);
			// 3.5 s roughly covers the countdown clip before the looping race track replaces it.
			StartCoroutine(fadeMusicAfterIntro(3.5f));
			break;
		case EventsType.newChallengePath:
			button = EventFX [7];
			FXInstant.spatialBlend = 0;
			// A volume scale above 1 amplifies the clip and may clip the output.
			FXInstant.PlayOneShot (button, 1.5f);
			break;
		case EventsType.coins:
			button = EventFX [5];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.newChallenge:
			button = EventFX [6];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 1.5f);
			break;
		case EventsType.medal:
			button = EventFX [8];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.generalUnlock:
			button = EventFX [9];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.basicUnlock:
			button = EventFX [10];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.rareUnlock:
			button = EventFX [11];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.specialUnlock:
			button = EventFX [12];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.mysticUnlock:
			button = EventFX [13];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
		case EventsType.DesRespawn:
			button = EventFX [15];
			FXInstant.spatialBlend = 0;
			playInstantMusic(button, 00f, 1);
			break;
		case EventsType.superMedal:
			button = EventFX [16];
			FXInstant.spatialBlend = 0;
			FXInstant.PlayOneShot (button, 0.4f);
			break;
        case EventsType.vsScreenBackground:
            button = EventFX[17];
            FXInstant.spatialBlend = 0;
            FXInstant.PlayOneShot(button, 1f);
            break;
        case EventsType.RespawnEvent:
            button = EventFX[14];
            FXInstant.spatialBlend = 0;
            FXInstant.PlayOneShot(button, 0.4f);
            break;
        case EventsType.vsScreenEffect1:
            button = EventFX[18];
            FXInstant.spatialBlend = 0;
            FXInstant.PlayOneShot(button, 1f);
            break;
        case EventsType.vsScreenEffect2:
            button = EventFX[19];
            FXInstant.spatialBlend = 0;
            FXInstant.PlayOneShot(button, 1f);
            break;
        case EventsType.vsScreenEffect3:
            button = EventFX[20];
            FXInstant.spatialBlend = 0;
            FXInstant.PlayOneShot(button, 1f);
            break;
        }
	}

	/// <summary>
	/// Plays the loop FX.
	/// </summary>
	/// <param name="a">The type value of the EventsType values.</param>
	public void playLoopFX(EventsType a){
		switch (a) {
		case EventsType.coins:
			// Looping is set on every call. stopLoopFX only clears loop, so the current pass of
			// the coin clip plays to its end and then stops.
			FXLoop.loop = true;
			FXLoop.volume = 1;
			AudioClip button = EventFX [5];
			FXLoop.clip= button;
			// Repeated calls while the coins loop is running do not restart the clip.
			if(!FXLoop.isPlaying)
				FXLoop.Play ();
			break;
		}
	}

	/// <summary>
	/// Stops the loop FX.
	/// </summary>
	/// <param name="a">The type value of the EventsType values.</param>
	public void stopLoopFX(EventsType a){
		FXLoop.loop = false;
	}

	/// <summary>
	/// Changes the music in the actual stage.
	/// </summary>
	/// <param name="a">The type value of the MusicType values.</param>
	public void changeMusic(MusicType a){
		// A change to a different type always fades. Repeating the same race type restarts its
		// intro track through resetMusic, while repeating Menu or Editor leaves the current track
		// playing.
		if (actualMusic != a) {
			StartCoroutine (fadeMusic (a));
			// Set right after the coroutine starts; fadeMusic has already read the old actualMusic
			// on its first step, before it yields.
			actualMusic = a;
		}else if(a==MusicType.GhostVS || a==MusicType.Event || a==MusicType.SingleRace || a==MusicType.SurvivalRace || a==MusicType.SurvivalTime || a==MusicType.GhostInfinite){
			StartCoroutine (resetMusic (a));
			actualMusic = a;
		}
	}

	/// <summary>
	/// Fades the music for pass from one music to another.
	/// </summary>
	/// <returns>The music corroutine.</returns>
	/// <param name="trackType">Track type.</param>
	/// <param name="pref">Preferred music to use in the case of events.</param>
	public IEnumerator fadeMusic(MusicType trackType, int pref = 0){
		// Stored for fadeMusicAfterIntro, which later picks the looping mode track from this
		// value.
		musicToChangeAfterIntro = trackType;
		// The fade runs only when Music is at full volume or nothing was playing. A call made
		// while another fade is in progress skips all of it, so no new clip is chosen.
		if (Music.volume >= 1 || actualMusic == MusicType.None) {
		yield return null;
		while(Music.volume > 0)
			{
				if(Music.volume > 0)
					Music.volume -= Time.fixedDeltaTime*5;
				yield return null;
			}
		// FXRespawn fades only after Music reaches 0, so the two fades run one after the other.
		while(FXRespawn.volume > 0)
		{
			if(FXRespawn.volume > 0)
				FXRespawn.volume -= Time.fixedDeltaTime*5;
			yield return null;
		}
			FXRespawn.Stop ();
		Music.Stop();	
			switch (trackType) {
			case MusicType.Menu:
				AudioClip newClip = MenuMusic [UnityEngine.Random.Range (0, MenuMusic.Length)];
				
				Music.clip = newClip;

				Music.Play ();
				break;
			case MusicType.Event:
				// Every race mode first plays EventMusic[pref] once without looping as an intro.
				// The mode's own looping list is used only by fadeMusicAfterIntro.
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.GhostVS:
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.GhostInfinite:
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.SingleRace:
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.SurvivalTime:
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.SurvivalRace:
				Music.loop = false;
				newClip = EventMusic [pref];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			case MusicType.Editor:
				newClip = EditorMusic [UnityEngine.Random.Range (0, EditorMusic.Length)];
				
				Music.clip = newClip;
				
				Music.Play ();
				break;
			}
		yield return null;
		// With None the source stays stopped at volume 0. The fade-in at 0.04 per step (default
		// 0.02 step) takes about 25 frames.
		while (Music.volume<1 && trackType !=MusicType.None)
		{	
				Music.volume += Time.fixedDeltaTime*2;
			yield return null;
		}
			while (FXRespawn.volume<1 && trackType !=MusicType.None)
			{	
				FXRespawn.volume += Time.fixedDeltaTime*2;
				yield return null;
			}
		}
		// Reached even when the fade was skipped, so any call to fadeMusic cancels a pending
		// switch after the intro.
		bFadeAfterIntroAvaliable = false;
		yield return null;
	}
	
	/// <summary>
	/// Fades the music after the intro.
	/// </summary>
	/// <returns>The music after intro.</returns>
	/// <param name="timeToWait">Time to wait.</param>
	public IEnumerator fadeMusicAfterIntro(float timeToWait = 0){
		// WaitForSeconds uses scaled time, so a timeScale of 0 holds the switch back.
		yield return new WaitForSeconds (timeToWait);
		
		if (bFadeAfterIntroAvaliable) {
			if (Music.volume >= 1 || actualMusic == MusicType.None) {
				yield return null;
				while(Music.volume > 0)
					{
					if(Music.volume > 0)
						Music.volume -= Time.fixedDeltaTime*5;
					yield return null;
					}
				while(FXRespawn.volume > 0)
				{
					if(FXRespawn.volume > 0)
						FXRespawn.volume -= Time.fixedDeltaTime*5;
					yield return null;
				}
					FXRespawn.Stop ();
					Music.Stop();	
				// The mode tracks loop, unlike the intro clips, which set loop to false.
				Music.loop = true;
				switch (musicToChangeAfterIntro) {
				case MusicType.Event:
					// Event mode keeps its own clip, now looping.
					Music.Play ();
					break;
				case MusicType.GhostVS:
					
					AudioClip newClip2 = GhostVSMusic [UnityEngine.Random.Range (0, GhostVSMusic.Length)];
					// Re-rolls until the name differs from the previous song. With one entry it is
					// kept as is; with several entries that all share that name the loop never
					// ends.
					if (newClip2.name == lastSong && GhostVSMusic.Length > 1) {
						while (newClip2.name == lastSong) {
							newClip2 = GhostVSMusic [UnityEngine.Random.Range (0, GhostVSMusic.Length)];
						}	
					}
					Music.clip = newClip2;
					// lastSong is shared by all modes, so a repeat is avoided across different
					// modes too, by clip name.
					lastSong = newClip2.name;
					Music.Play ();
					break;
				case MusicType.GhostInfinite:
					
					newClip2 = GhostInfiniteMusic [UnityEngine.Random.Range (0, GhostInfiniteMusic.Length)];
					if (newClip2.name == lastSong && GhostInfiniteMusic.Length > 1) {
						while (newClip2.name == lastSong) {
							newClip2 = GhostInfiniteMusic [UnityEngine.Random.Range (0, GhostInfiniteMusic.Length)];
						}	
					}
					Music.clip = newClip2;
					lastSong = newClip2.name;
					Music.Play ();
					break;
				case MusicType.SingleRace:
					
					newClip2 = SingleRaceMusic [UnityEngine.Random.Range (0, SingleRaceMusic.Length)];
					if (newClip2.name == lastSong && SingleRaceMusic.Length > 1) {
						while (newClip2.name == lastSong) {
							newClip2 = SingleRaceMusic [UnityEngine.Random.Range (0, SingleRaceMusic.Length)];
						}	
					}
					Music.clip = newClip2;
					lastSong = newClip2.name;
					Music.Play ();
					break;
				case MusicType.SurvivalTime:
					
					
					newClip2 = SurvivalTimeMusic [UnityEngine.Random.Range (0, SurvivalTimeMusic.Length)];
					if (newClip2.name == lastSong && SurvivalTimeMusic.Length > 1) {
						while (newClip2.name == lastSong) {
							newClip2 = SurvivalTimeMusic [UnityEngine.Random.Range (0, SurvivalTimeMusic.Length)];
						}	
					}
					Music.clip = newClip2;
					lastSong = newClip2.name;
					Music.Play ();
					break;
				case MusicType.SurvivalRace:
					
					newClip2 = SurvivalRaceMusic [UnityEngine.Random.Range (0, SurvivalRaceMusic.Length)];
					if (newClip2.name == lastSong && SurvivalRaceMusic.Length > 1) {
						while (newClip2.name == lastSong) {
							newClip2 = SurvivalRaceMusic [UnityEngine.Random.Range (0, SurvivalRaceMusic.Length)];
						}	
					}
					Music.clip = newClip2;
					lastSong = newClip2.name;
					Music.Play ();
					break;
				}
				
				yield return null;
				while (Music.volume < 1 && musicToChangeAfterIntro != MusicType.None) {	
					Music.volume += Time.fixedDeltaTime * 2;
					yield return null;
				}
				while (FXRespawn.volume < 1 && musicToChangeAfterIntro != MusicType.None) {	
					FXRespawn.volume += Time.fixedDeltaTime * 2;
					yield return null;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Plays the instant music.
	/// </summary>
	/// <param name="clip">The audio clip.</param>
	/// <param name="scheduledTime">Scheduled time to the reproduction.</param>
	/// <param name="pitch">The pitch from doppler effect.</param>
	public void playInstantMusic(AudioClip clip,float scheduledTime = 0, float pitch = 1){
		// The same source carries Respawn, count321 and DesRespawn, and all of them fade and pause
		// with the music, unlike the FXInstant one-shots.
		FXRespawn.pitch = pitch;
		FXRespawn.loop = false;
		FXRespawn.clip= clip;
		// scheduledTime is an absolute AudioSettings.dspTime; values already in the past start
		// playback at once.
		FXRespawn.PlayScheduled (scheduledTime);
	}

	/// <summary>
	/// Ends the race.
	/// </summary>
	/// <returns>The race.</returns>
	/// <param name="win">If set to <c>true</c> win.</param>
	public IEnumerator EndRace(bool win){

		// Waits one frame before picking the jingle. EndRaceMusic needs index 0 for a loss and 1
		// for a win.
		yield return null;
		AudioClip newClip;
		if(win)
			newClip = EndRaceMusic[1];
		else
			newClip = EndRaceMusic[0];
		// MusicEvent is separate from Music, so the race track keeps playing under the jingle
		// unless it is stopped elsewhere.
		MusicEvent.clip = newClip;
		MusicEvent.Play ();
	}

	/// <summary>
	/// Resets the music.
	/// </summary>
	/// <returns>The music.</returns>
	/// <param name="trackType">Track type.</param>
	/// <param name="pref">Preferred music to use in the case of events.</param>
	public IEnumerator resetMusic(MusicType trackType, int pref = 0){
		// Unlike fadeMusic, there is no volume check, so this always fades and restarts even in
		// the middle of a fade, and two overlapping runs can both change the volume.
		yield return null;
		while(Music.volume > 0)
		{
			if(Music.volume > 0)
				Music.volume -= Time.fixedDeltaTime*5;
			yield return null;
		}
		while(FXRespawn.volume > 0)
		{
			if(FXRespawn.volume > 0)
				FXRespawn.volume -= Time.fixedDeltaTime*5;
			yield return null;
		}
		FXRespawn.Stop ();
		Music.Stop();	
		switch (trackType) {
		case MusicType.Menu:
			AudioClip newClip = MenuMusic [UnityEngine.Random.Range (0, MenuMusic.Length)];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.Event:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.GhostVS:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.GhostInfinite:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.SingleRace:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.SurvivalTime:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.SurvivalRace:
			Music.loop = false;
			newClip = EventMusic [pref];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		case MusicType.Editor:
			newClip = EditorMusic [UnityEngine.Random.Range (0, EditorMusic.Length)];
			
			Music.clip = newClip;
			
			Music.Play ();
			break;
		}
		yield return null;
		while (Music.volume<1 && trackType !=MusicType.None)
		{	
			Music.volume += Time.fixedDeltaTime*2;
			yield return null;
		}
		while (FXRespawn.volume<1 && trackType !=MusicType.None)
		{	
			FXRespawn.volume += Time.fixedDeltaTime*2;
			yield return null;
		}
		bFadeAfterIntroAvaliable = false;
		yield return null;
	}

	/// <summary>
	/// Selects the music for the stage.
	/// </summary>
	/// <param name="name">The reference name of the stage.</param>
	public void selectMusic(string name)
	{
		// Mode names are matched exactly, case included; only Editor and RewardScreenWeekly ignore
		// case. Any name not listed, including a wrongly cased one, falls back to Menu. A null
		// name throws on the Editor check.
		if(name == "Event")
			changeMusic(MusicType.Event);
		else if(name == "Ghost Vs")
			changeMusic(MusicType.GhostVS);
		else if(name == "Time Attack")
			changeMusic(MusicType.GhostInfinite);
		else if(name == "Single Race")
			changeMusic(MusicType.SingleRace);
		else if(name == "Survival Time")
			changeMusic(MusicType.SurvivalTime);
		else if(name == "Survival Race")
			changeMusic(MusicType.SurvivalRace);
		else if(name == "Ghost Tournament")
			changeMusic(MusicType.GhostVS);
		else if (name.Equals ("Editor", StringComparison.OrdinalIgnoreCase))
		changeMusic (MusicType.Editor);
		else if (name.Equals ("RewardScreenWeekly", StringComparison.OrdinalIgnoreCase))
			changeMusic (MusicType.None);
		else
		changeMusic (MusicType.Menu);
	}

	/// <summary>
	/// Mutes the music.
	/// </summary>
	public void muteMusic()
	{
		// Fades Music and FXRespawn out and leaves them stopped; FXInstant, MusicEvent and FXLoop
		// are not touched.
		StartCoroutine(fadeMusic(MusicType.None));
		actualMusic = MusicType.None;
	}

	/// <summary>
	/// Stops the music.
	/// </summary>
	public void stopMusic(){
		FXRespawn.Stop ();
		Music.Stop();
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	private void OnApplicationPause( bool pauseStatus ) {
		// Disabling an AudioSource stops it, so these sources start over or stay silent on resume
		// rather than continuing from where they were.
		if (FXInstant.enabled != !pauseStatus)
			FXInstant.enabled = !pauseStatus;
		if (FXRespawn.enabled != !pauseStatus)
			FXRespawn.enabled = !pauseStatus;
		if (Music.enabled != !pauseStatus)
			Music.enabled = !pauseStatus;
		if (MusicEvent.enabled != !pauseStatus)
			MusicEvent.enabled = !pauseStatus;
		if (FXLoop.enabled != !pauseStatus)
			FXLoop.enabled = !pauseStatus;
	}

	/// <summary>
	/// Gets the engine clips of the walker or ship.
	/// </summary>
	/// <param name="name">The reference name.</param>
	/// <param name="EngineAc">Engine ac.</param>
	/// <param name="engineDec">Engine decrease.</param>
	/// <param name="engineMax">Engine max.</param>
	/// <param name="Wind">The wind SFX.</param>
	/// <param name="Turbo">The turbo SFX.</param>
	/// <param name="Ice">The ice SFX.</param>
	public void getEngineClips(string name, AudioSource EngineAc, AudioSource engineDec, AudioSource engineMax, AudioSource Wind, AudioSource Turbo, AudioSource Ice){
		// An unknown name assigns no clips but still restarts the sources below with whatever
		// clips they already had. Each vehicle array needs at least 6 clips in the order shown.
		if(name=="Corvus"){
			EngineAc.clip = Corvus[0];
			engineDec.clip = Corvus[1];
			engineMax.clip = Corvus[2];
			Wind.clip = Corvus[3];
			Turbo.clip = Corvus[4];
			Ice.clip = Corvus[5];
		}else if(name =="Draco"){
			EngineAc.clip = Draco[0];
			engineDec.clip = Draco[1];
			engineMax.clip = Draco[2];
			Wind.clip = Draco[3];
			Turbo.clip = Draco[4];
			Ice.clip = Draco[5];
		}else if(name =="Harpoon"){
			EngineAc.clip = Harpoon[0];
			engineDec.clip = Harpoon[1];
			engineMax.clip = Harpoon[2];
			Wind.clip = Harpoon[3];
			Turbo.clip = Harpoon[4];
			Ice.clip = Harpoon[5];
		}else if(name =="LynX"){
			EngineAc.clip = LynX[0];
			engineDec.clip = LynX[1];
			engineMax.clip = LynX[2];
			Wind.clip = LynX[3];
			Turbo.clip = LynX[4];
			Ice.clip = LynX[5];
		}else if(name =="Pegasus"){
			EngineAc.clip = Pegasus[0];
			engineDec.clip = Pegasus[1];
			engineMax.clip = Pegasus[2];
			Wind.clip =  Pegasus[3];
			Turbo.clip = Pegasus[4];
			Ice.clip = Pegasus[5];
		}else if(name =="Saturn"){
			EngineAc.clip = Saturn[0];
			engineDec.clip = Saturn[1];
			engineMax.clip = Saturn[2];
			Wind.clip = Saturn[3];
			Turbo.clip = Saturn[4];
			Ice.clip = Saturn[5];
		}else if(name =="Stoner"){
			EngineAc.clip = Stoner[0];
			engineDec.clip = Stoner[1];
			engineMax.clip = Stoner[2];
			Wind.clip = Stoner[3];
			Turbo.clip = Stoner[4];
			Ice.clip = Stoner[5];
		}else if(name =="Volans"){
			EngineAc.clip = Volans[0];
			engineDec.clip = Volans[1];
			engineMax.clip = Volans[2];
			Wind.clip = Volans[3];
			Turbo.clip = Volans[4];
			Ice.clip = Volans[5];
		}else if(name =="Mars"){
			EngineAc.clip = Mars[0];
			engineDec.clip = Mars[1];
			engineMax.clip = Mars [2];
			Wind.clip = Mars [3];
			Turbo.clip = Mars [4];
			Ice.clip = Mars [5];
		}else if(name =="TurboSled"){
			EngineAc.clip = TurboSled[0];
			engineDec.clip = TurboSled[1];
			engineMax.clip = TurboSled[2];
			Wind.clip = TurboSled[3];
			Turbo.clip = TurboSled[4];
			Ice.clip = TurboSled[5];
		}

		// Turning each source off and back on restarts sources that play on awake with the new
		// clip; a plain clip change would not restart one that is already playing.
		EngineAc.enabled = false;
		engineDec.enabled = false;
		engineMax.enabled = false;
		Wind.enabled = false;
		Turbo.enabled =false;

		Ice.enabled =false;

		EngineAc.enabled = true;
		engineDec.enabled = true;
		engineMax.enabled = true;
		Wind.enabled = true;
		Turbo.enabled =true;

		Ice.enabled =true;
	}
}
