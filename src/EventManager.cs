/*
 * Central game-state singleton. Awake caches the spawners and Gronk by object name before Start
 * opens the main menu. _GoToMainMenu rebuilds the scene and bumps the load counter. Play clears
 * leftovers and starts a round of 60 seconds per WinCount, with repeating CountDown and
 * DecreaseSpawnInterval calls. GoToWinMenu and GoToLoseMenu stop those calls, lock player control,
 * move the camera and set WinGame or LoseGame, which each Enemy checks. OnGUI always draws the
 * best time and draws the countdown while _ShowTimer is true.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

	public GameObject Scene;
	public GameObject Player;
	public GameObject TerrainPrefab;
	public GameObject Music;
	public GameObject Fence;
	public GameObject FarmAnimals;
	public Material Skymap;
	public bool LoseGame;
	public bool WinGame;
	public GUIStyle TimerStyle;
	public string TimerString;
	public Rect TimerRect;
	public string BestTimeString = "0";
	/// <summary>
	/// Play sets TotalSeconds to 60 times this value. At 0 the first CountDown tick, which runs
	/// immediately, finds no time left and goes straight to the win menu. At 2 a round lasts 120
	/// seconds.
	/// </summary>
	public int WinCount;
	public static EventManager Instance;
	public int TotalSeconds;

	private int ChangeSpawnerInterval;

	private GameObject _Player;
	private GameObject _Scene;
	private GameObject _Terrain;
	private GameObject _FarmAnimals;
	private GameObject _Fence;
	public bool _ShowTimer;
	private SpawnManager _PowerupSpawner;
	private SpawnManager _EnemySpawner;
	public GameObject _Music { get; private set; }
	public GUIStyle BestTimeStyle;
	private Animator _Gronk;

	public Animator Gronk { 
		get { 
			return _Gronk;
		}
	}

	public int BestTime;

	public Texture2D Clock;

	/// <summary>
	/// Called every 10 seconds during a round, including once at the start. It takes 15 through 13,
	/// 11, 9, 7 and 5 down to 3, where the check stops it.
	/// </summary>
	void DecreaseSpawnInterval()
	{
		if(_EnemySpawner.MaxSpawnInterval > 3)
		{
			_EnemySpawner.MaxSpawnInterval -= 2f;
		}
	}

	/// <summary>
	/// Objects named EnemySpawner, PowerupSpawner and Gronk must be active in the scene, because
	/// GameObject.Find returns null otherwise and the chained GetComponent would throw.
	/// </summary>
	void Awake()
	{
		Instance = this;
		_EnemySpawner = GameObject.Find("EnemySpawner").GetComponent<SpawnManager>();
		_PowerupSpawner = GameObject.Find("PowerupSpawner").GetComponent<SpawnManager>();
		_Gronk = GameObject.Find("Gronk").GetComponent<Animator>();



	}

	void Start()
	{
		GoToMainMenu();
	}

	public void ShowTimer(bool on)
	{
		_ShowTimer = on;
	}

	public void StartTimer()
	{
		// The IsInvoking checks keep repeated StartTimer calls from stacking duplicate repeating
		// invocations.
		if( !IsInvoking("CountDown") )
		{
			InvokeRepeating( "CountDown", 0.0f, 1f );
		}
		if(!IsInvoking("DecreaseSpawnInterval"))
		{
			InvokeRepeating("DecreaseSpawnInterval", 0f, 10f);
		}
	}

	public void StopTimer()
	{
		CancelInvoke("CountDown");
		CancelInvoke("DecreaseSpawnInterval");
	}

	/// <summary>
	/// Ticks are skipped while a menu is open, so paused time counts toward neither BestTime nor
	/// the countdown. BestTime also counts the final tick that triggers the win.
	/// </summary>
	void CountDown()
	{

		if( PauseMenu.Instance.enabled || SettingsMenu.Instance.enabled )
		{
			return;
		}

		BestTime ++;

		if( TotalSeconds <= 0 )
		{
			GoToWinMenu();
			CancelInvoke("CountDown");
			return;
		}
		
		TotalSeconds --;
	}

	void OnGUI()
	{
		GUI.DrawTexture( new Rect(0, 2, 40, 40), Clock );
		
		GUI.color = Color.black;
		GUI.Label( new Rect( 25, 2, 300, 100 ), "BEST TIME: " + BestTimeString, BestTimeStyle);
		GUI.color = Color.white;
		GUI.Label( new Rect( 25, 0, 300, 100 ), "BEST TIME: " + BestTimeString, BestTimeStyle);
		
		
		if( _ShowTimer == false )
		{
			return;
		}
		
		// 75 seconds show as "1 : 15", 65 as "1 : 05", and 9 as just "09".
		int minutes = TotalSeconds / 60;
		int seconds = TotalSeconds % 60;
		
		string secondsString = seconds.ToString();
		
		if( seconds < 10 )
		{
			secondsString = "0" + seconds;
		}
		
		TimerString = minutes > 0 ? minutes.ToString() + " : " + secondsString : secondsString;
		
		GUI.DrawTexture( new Rect( (Screen.width * 0.5f) - 100, 2, 40, 40), Clock );
		
		GUI.color = Color.black;
		// The black copy 2 pixels right and down acts as a drop shadow under the white text.
		GUI.Label( new Rect( (Screen.width * 0.5f) - 150 + 2, 2, 300, 100 ), TimerString, TimerStyle);
		GUI.color = Color.white;
		GUI.Label( new Rect( (Screen.width * 0.5f) - 150, 0, 300, 100 ), TimerString, TimerStyle);
	}

	public void GoToMainMenu()
	{
		_GoToMainMenu();
	}

	public void CreateNewFence()
	{
		if( _Fence != null )
		{
			Destroy( _Fence);
		}
		
		_Fence = (GameObject)Instantiate(Fence, new Vector3(150.8658f, 0, 135.1159f), Quaternion.identity);
	}

	void _GoToMainMenu()
	{
		Camera.main.transform.parent = null;
		Camera.main.transform.position = new Vector3(142.1704f, 1.75f, 151.2267f);
		Camera.main.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

		// The counter is reset only when the previous load did not finish, and the five increments
		// below then count this build.
		if(LoadScreen.Instance.AssetsLoaded < LoadScreen.Instance.TotalAssets )
		{
			LoadScreen.Instance.AssetsLoaded = 0;
		}

		_ShowTimer = false;
		
		//BG FIRST

		if( RenderSettings.skybox == null )
		{
			RenderSettings.skybox = Skymap;
		}
		
		LoadScreen.Instance.AssetsLoaded++;
		
		//PLAYER NEXT
		
		if( _Player != null )
		{
			Destroy( _Player);
		}
		
		// Player and fence are recreated on every return to the menu, while farm animals and music
		// are created once and reused.
		_Player = (GameObject)Instantiate(Player, new Vector3(146.985f, 0f, 150.9029f), Quaternion.identity);
		
		LoadScreen.Instance.AssetsLoaded++;
		
		//FENCE NEXT
		
		if( _Fence != null )
		{
			Destroy( _Fence);
		}
		
		_Fence = (GameObject)Instantiate(Fence, new Vector3(150.8658f, 0, 135.1159f), Quaternion.identity);
		
		LoadScreen.Instance.AssetsLoaded++;
		
		//FARM ANIMALS NEXT
		
		if( _FarmAnimals == null )
		{
			_FarmAnimals = (GameObject)Instantiate(FarmAnimals, new Vector3(150.8658f, 0, 135.1159f), Quaternion.identity);
		}

		VictoryDance(false);
		
		LoadScreen.Instance.AssetsLoaded++;

		//MUSIC

		if( _Music == null )
		{
			_Music = (GameObject)Instantiate(Music, new Vector3(150.8658f, 0, 135.1159f), Quaternion.identity);
		}

		LoadScreen.Instance.AssetsLoaded++;

		LoadScreen.Instance.enabled = false;
		MenuManager.Instance.CreateMenu(MenuManager.MenuType.MAIN);
	}

	/// <summary>
	/// Sets Victory on the Animator of every direct child of _FarmAnimals, so it needs
	/// _GoToMainMenu to have created them and each child to carry an Animator.
	/// </summary>
	void VictoryDance(bool use)
	{
		foreach(Transform farmAnimal in _FarmAnimals.transform)
		{
			farmAnimal.GetComponent<Animator>().SetBool("Victory", use);
		}
	}

	public void GoToWinMenu()
	{
		if(!string.IsNullOrEmpty( MenuManager.Instance.GetBestTime() ))
		{
			BestTimeString = MenuManager.Instance.GetBestTime();

		}


		// Each win lengthens the next round by 60 seconds, since Play multiplies by WinCount.
		WinCount ++;
		StopTimer();
		// LockNavigation finds MoveByMouse and the turret through the camera's parent, so it must
		// run before the camera is detached below.
		LockNavigation();

		Vector3 camPos = new Vector3(154f, 6f, 140f);
		Vector3 camRot = new Vector3(52f, 351f, 354f);

		Camera.main.transform.parent = null;
		Camera.main.transform.position = camPos;
		Camera.main.transform.rotation = Quaternion.Euler( camRot );
		VictoryDance(true);
		MenuManager.Instance.WinLose();
		WinGame = true;
	}

	/// <summary>
	/// Same flow as a win but WinCount stays the same, so a retry has the same length, and the
	/// animals are told to stop celebrating.
	/// </summary>
	public void GoToLoseMenu()
	{
		if(!string.IsNullOrEmpty( MenuManager.Instance.GetBestTime() ))
		{
			BestTimeString = MenuManager.Instance.GetBestTime();
		}

		StopTimer();
		VictoryDance(false);
		LockNavigation();
		Vector3 camPos = new Vector3(154f, 6f, 140f);
		Vector3 camRot = new Vector3(52f, 351f, 354f);

		Camera.main.transform.parent = null;
		Camera.main.transform.position = camPos;
		Camera.main.transform.rotation = Quaternion.Euler( camRot );
		MenuManager.Instance.WinLose();
		LoseGame = true;
	}

	public void GoToGame()
	{
		GameObject powerupGlow = GameObject.Find("Powerup");

		if( powerupGlow != null )
		{
			powerupGlow.GetComponent<TalkBubble>().enabled = true;
		}

		GronkSpeak.Instance.IntroToGame();
		GronkSpeak.Instance.Panic();
		// Invoke by method name on GronkSpeak shows the question block four seconds later.
		GronkSpeak.Instance.Invoke("ShowQuestionBlock", 4);
		VictoryDance(false);
		CrossHair.Instance.enabled = true;
		CameraController.Instance.MoveGameCam( new Vector3(164.83f,12,122.88f), new Vector3(45,2,0), delegate { }, 2 );

	}

	/// <summary>
	/// If the camera was detached, it is re-parented to the PowerupMeter object, and that object's
	/// MoveByMouse and its turret child's RotateByMouse are re-enabled.
	/// </summary>
	public void ResetNavigation()
	{
		if( Camera.main.transform.parent == null )
		{
			Camera.main.transform.parent = PowerupMeter.Instance.gameObject.transform;
		}
		Camera.main.transform.parent.gameObject.GetComponent<MoveByMouse>().Restart();
		Camera.main.transform.parent.gameObject.transform.FindChild( "turret" ).GetComponent<RotateByMouse>().enabled = true;
	}

	public void LockNavigation()
	{
		if( Camera.main.transform.parent == null )
		{
			Camera.main.transform.parent = PowerupMeter.Instance.gameObject.transform;
		}
		Camera.main.transform.parent.gameObject.GetComponent<MoveByMouse>().enabled = false;
		Camera.main.transform.parent.gameObject.transform.FindChild( "turret" ).GetComponent<RotateByMouse>().enabled = false;
	}

	public void GoToIntro()
	{
		MenuManager.Instance.RemoveExistingMenus();
		Vector3 camPos = new Vector3(165.3505f, 3.519876f, 128.3507f);
		Vector3 camRot = new Vector3(18.96964f, 42.10258f, 0.005304818f);
		
		// This callback is handed to MoveGameCam. It wakes Gronk, starts his talk, switches on the
		// barrel's TalkBubble and schedules GoToGame six seconds later.
		CameraController.Instance.MoveGameCam( camPos, camRot, delegate {
			
			_Gronk.SetBool("wake", true);
			GronkSpeak.Instance.Talk();
			Invoke("GoToGame", 6);
				
				GameObject barrel = GameObject.Find("barrel_o_fun");
				
				if( barrel != null )
				{
					barrel.GetComponent<TalkBubble>().enabled = true;
				}

		}, 2 );
	}

	public void Play()
	{
		// Destroys every GameObject that holds a ParticleSystem, clearing effects left over from
		// the last round.
		ParticleSystem[] particles = FindObjectsOfType<ParticleSystem>();

		foreach(ParticleSystem ps in particles)
		{
			Destroy(ps.gameObject);
		}

		// Undoes the lowering DecreaseSpawnInterval applied during the previous round.
		_EnemySpawner.MaxSpawnInterval = 15f;
		VictoryDance(false);
		TotalSeconds = 60 * WinCount;

		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

		for(int i = 0; i< enemies.Length; i++)
		{
			Destroy(enemies[i]);
		}
		GameGUI.Instance.gameObject.GetComponent<TalkBubble>().enabled = false;
		MenuManager.Instance.CreateMenu(MenuManager.MenuType.INTRO);
		// The intro menu is taken down three seconds later while spawning and the timer already
		// run.
		MenuManager.Instance.Invoke("RemoveExistingMenus", 3);
		EnableSpawning(true);
		StartTimer();
		_ShowTimer = true;
	}

	public void EnableSpawning(bool on)
	{
		_EnemySpawner.enabled = on;
		_PowerupSpawner.enabled = on;
	}
}
