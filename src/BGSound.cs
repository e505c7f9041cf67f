using UnityEngine;

/// <summary>
/// Sound holder that persists across scenes. Other scripts find it by the name forSound.
/// </summary>
public class BGSound : MonoBehaviour {
	// Exposed variables
	public AudioSource BackGroundSd;
	public AudioSource BTSound;
	public AudioSource PlayAreaSd;
	public AudioSource StarSound;
	public AudioSource PointCollect;
	public AudioSource Horn;
	public AudioSource LoseGame;
	public bool HornB = true;
	// Private static instance
	private static BGSound instance = null;

	// Public instance
	public static BGSound Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		// Check if already an instance, destroy this instance
		if (instance != null && instance != this)
		{
			// A copy arriving with a later scene removes itself, so the first set of AudioSources
			// keeps playing.
			Destroy (this.gameObject);
			return;
		}

		// Set reference if it's null
		instance = this;

		// Don't destroy the Game object
		DontDestroyOnLoad (this.gameObject);
	}
	public void bgPlay() {
		BackGroundSd.Play ();
	}
		
	public void bgStop() {
		BackGroundSd.Stop ();
	}

	public void playAreaPlay() {
		PlayAreaSd.Play ();
	}


	public void playAreaStop() {
		PlayAreaSd.Stop ();
	}


	 public void BTEffect()
	{
		BTSound.Play ();
	}

	public void CPPlay() {
		PointCollect.Play ();
	}


	public void StarSoundPlay() {
		StarSound.Play ();
	}

	public void HornPlay() {
		// With HornB false, a HornPlay request silences the horn instead.
		if (HornB) 
		{
			Horn.Play ();
		} 
		else 
		{
			Horn.Stop ();
		}
	}

	public void HornStop() {
		Horn.Stop ();
	}

}
