/*
 * Plays the game through the engine in stubs, one scenario per test: key presses, mouse moves,
 * clicks and waits go in, and the checks read objects by name, the GUI entries drawn this frame,
 * the lines that sound, cursor and quality settings write to the log, and component state.
 * Time.deltaTime is fixed at 0.02 and the random roll starts from the same seed, so the same
 * inputs give the same run, and timings such as fence bites and the countdown repeat exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, played through the scene.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void StartLoadsTheFarmAndShowsTheMainMenu()
	{
		foreach( string made in new[] { "Player(Clone)", "Fence(Clone)", "FarmAnimals(Clone)", "Music(Clone)", "MainMenu(Clone)" } )
		{
			Assert.NotNull( Find( made ) );
		}
		Assert.Equal( 5f, LoadScreen.Instance.AssetsLoaded );
		Assert.True( Shows( "BEST TIME: 0" ) );
		Assert.Contains( "sound: farm theme plays", Log.ToString() );
	}

	[Fact]
	public void LeavingTheMenuFliesToTheFarmerWhoGreets()
	{
		LeaveMenu();
		Wait( 1f );
		// Vector3 == is approximate (squared distance under about 1e-10), so this only asserts
		// that the camera is still flying at one second, not where it is.
		Assert.False( Camera.main.transform.position == new Vector3( 165.3505f, 3.519876f, 128.3507f ) );
		Wait( 1.1f );
		// By 2.1 seconds the flight has ended at the farmer's viewpoint; the question block test
		// checks the same point.
		Near( new Vector3( 165.3505f, 3.519876f, 128.3507f ), Camera.main.transform.position );
		Assert.Null( Find( "MainMenu(Clone)" ) );
		Assert.True( EventManager.Instance.Gronk.GetBool( "wake" ) );
		Assert.True( Shows( "Woah! I thought you were a" ) );
	}

	[Fact]
	public void TheIntroTellsTheControlsThenGivesPlay()
	{
		LeaveMenu();
		// Waits add up: at 8.1 s Gronk panics and explains the keys, by 12.1 s the question block
		// is up and that hint is gone, and by 14.1 s the play and pause buttons, the fight prompt
		// and driving are on.
		Wait( 8.1f );
		Assert.True( EventManager.Instance.Gronk.GetBool( "panic" ) );
		Assert.True( Shows( "Use <color=#1464EA>W, S, A, D</color>" ) );
		Wait( 4f );
		Assert.True( QuestionBlock.Instance.gameObject.activeSelf );
		Assert.False( Shows( "Use <color=#1464EA>W, S, A, D</color>" ) || GameGUI.Instance.ShowPlayBtn );
		Wait( 2f );
		Assert.True( Shows( "play" ) && Shows( "pause" ) && Shows( "to start the fight!" ) );
		Assert.True( MoveByMouse.Instance.enabled );
	}

	[Fact]
	public void WasdDrivesTheTankAlongItsFacing()
	{
		ToGame();
		// One second of W moves the tank 5 units along +z, from its start at (165, 0, 128), where
		// R puts it back below, to z 133.
		Drive( KeyCode.W, 1f );
		Near( new Vector3( 165f, 0f, 133f ), Tank.position );
		Drive( KeyCode.A, 0.5f );
		// Half a second of A turns the tank 50 degrees left; eulerAngles gives angles in [0, 360),
		// so the yaw reads 310, not -50.
		Assert.Equal( 310f, Tank.rotation.eulerAngles.y, 3 );
		Drive( KeyCode.S, 1f );
		// One second of S backs 5 units against the 310-degree facing, whose forward is (sin 310,
		// 0, cos 310) = (-0.766, 0, 0.643): x grows by 3.83 to 168.83 and z drops by 3.21 to
		// 129.79.
		Near( new Vector3( 168.83f, 0f, 129.79f ), Tank.position );
		Assert.NotEqual( 0f, MoveByMouse.Instance.Treads.material.mainTextureOffset.y );
		Assert.NotEqual( 0f, MoveByMouse.Instance.Wheels[ 0 ].localRotation.eulerAngles.x );
	}

	[Fact]
	public void TheTurretAimsAtTheMouseAndFiresShellsThatExplode()
	{
		ToGame();
		// Engine's mouse counts y down from the top and Input.mousePosition flips it with
		// Screen.height 768, so (700, 300) reaches the ray as (700, 468); the frame lets the
		// turret turn toward it.
		Engine.MouseAt( 700f, 300f );
		Engine.Frame();
		Physics.Raycast( Camera.main.ScreenPointToRay( Input.mousePosition ), out RaycastHit hit );
		Transform turret = RotateByMouse.Instance.transform;
		// The test casts the same mouse ray itself, and the turret's forward must point from the
		// turret to that hit.
		Near( ( hit.point - turret.position ).normalized, turret.rotation * Vector3.forward );
		Press( KeyCode.Mouse0 );
		Assert.NotNull( Find( "MuzzleFlash(Clone)" ) );
		Assert.NotNull( Find( "Shell(Clone)" ) );
		Wait( 1f );
		Assert.Null( Find( "Shell(Clone)" ) );
		Assert.Equal( 1, Count( "sound: explosion plays" ) );
		// Holding keeps firing: 3.1 seconds held, then one more second for the last shell to land,
		// add four explosions to the first.
		Engine.Hold( KeyCode.Mouse0 );
		Wait( 3.1f );
		Engine.Release( KeyCode.Mouse0 );
		Wait( 1f );
		Assert.Equal( 5, Count( "sound: explosion plays" ) );
	}

	[Fact]
	public void PlayStartsATimedRoundWithWolvesAndPowerUps()
	{
		StartRound();
		Assert.NotNull( Find( "IntroMenu(Clone)" ) );
		SpawnManager wolves = Find( "EnemySpawner" ).GetComponent<SpawnManager>();
		Wait( 3.1f );
		Assert.Null( Find( "IntroMenu(Clone)" ) );
		Assert.True( Shows( "56" ) );
		Assert.NotEmpty( GameObject.FindGameObjectsWithTag( "Enemy" ) );
		Assert.NotNull( Find( "PowerupPickup(Clone)" ) );
		// Off means GUI.enabled was false when play was drawn, so the button is greyed out while a
		// round runs.
		Assert.True( ButtonOf( "play" ).Off );
		// The spawner's longest gap drops from 13 to 11 over the next seven seconds.
		Assert.Equal( 13f, wolves.MaxSpawnInterval );
		Wait( 7f );
		Assert.Equal( 11f, wolves.MaxSpawnInterval );
	}

	[Fact]
	public void WolvesBiteTheFenceUntilTheRoundIsLost()
	{
		StartRound();
		Transform joint = Find( "Fence(Clone)" ).transform.FindChild( "joint1" );
		// Physics.Step sends OnTriggerEnter only for pairs where at least one collider is a
		// trigger, so the fence being one lets wolves that reach it bite.
		Assert.True( Find( "fence" ).collider.isTrigger );
		Wait( 19f );
		int bites = Count( "sound: fence hit plays" );
		Assert.InRange( bites, 1, 9 );
		// Each bite tips the joint 9 degrees about x; eulerAngles wraps negatives into [0, 360),
		// so three bites read 360 - 27 = 333.
		Assert.Equal( 360f - 9f * bites, joint.localRotation.eulerAngles.x, 2 );
		Wait( 1f );
		Assert.True( Count( "sound: fence hit plays" ) > bites );
		Wait( 9f );
		Assert.Equal( 10, Count( "sound: fence hit plays" ) );
		Assert.True( Shows( "You Lose!" ) && Shows( "to Play Again" ) );
		Assert.Equal( MenuManager.Instance.GetBestTime(), EventManager.Instance.BestTimeString );
		Assert.NotEqual( "0", EventManager.Instance.BestTimeString );
		Vector3 at = Tank.position;
		// After a loss, P twice does not give back control: half a second of W leaves the tank
		// where it stood.
		Press( KeyCode.P );
		Press( KeyCode.P );
		Drive( KeyCode.W, 0.5f );
		Near( at, Tank.position );
	}

	[Fact]
	public void AShotWolfDiesAndIsRemovedWithAnEffect()
	{
		StartRound();
		Wait( 5f );
		GameObject wolf = GameObject.FindGameObjectsWithTag( "Enemy" )[ 0 ];
		ClickOn( wolf.transform.position + new Vector3( 0f, 0.5f, 0f ) );
		Wait( 0.6f );
		Assert.True( wolf.GetComponent<Enemy>().Health <= 0f );
		Assert.True( wolf.GetComponent<Animator>().GetBool( "Die" ) );
		Vector3 at = wolf.transform.position;
		Wait( 0.5f );
		// Between 0.6 and 1.1 seconds after the shot the dying wolf stays put; by 1.7 seconds it
		// is gone and its death effect remains.
		Near( at, wolf.transform.position );
		Wait( 0.6f );
		// Compared with == rather than Assert.Null, so Object's own equality decides whether the
		// destroyed wolf counts as null while the C# reference is still held.
		Assert.True( wolf == null );
		Assert.NotNull( Find( "WolfDeath(Clone)" ) );
	}

	[Fact]
	public void TheCountdownReachingZeroWinsTheRound()
	{
		StartRound();
		// Cutting the countdown to two seconds lets the win come within 2.1 seconds.
		EventManager.Instance.TotalSeconds = 2;
		Wait( 2.1f );
		Assert.True( EventManager.Instance.WinGame );
		Assert.True( Shows( "You Win!" ) );
		Assert.True( Find( "Cow" ).GetComponent<Animator>().GetBool( "Victory" ) );
		Assert.Equal( "03", EventManager.Instance.BestTimeString );
		Assert.Equal( 2, EventManager.Instance.WinCount );
		Vector3 at = Tank.position;
		Drive( KeyCode.W, 0.5f );
		Near( at, Tank.position );
	}

	[Fact]
	public void RAfterTheEndClearsTheFieldForTheNextRound()
	{
		StartRound();
		GameObject fence = Find( "Fence(Clone)" );
		Drive( KeyCode.W, 0.5f );
		// Zeroing the countdown ends the round, and the tank has moved off its start first, so the
		// check below shows that R puts it back.
		EventManager.Instance.TotalSeconds = 0;
		Wait( 1f );
		Press( KeyCode.R );
		Near( new Vector3( 165f, 0f, 128f ), Tank.position );
		Assert.True( fence == null );
		Assert.NotNull( Find( "Fence(Clone)" ) );
		Assert.Empty( GameObject.FindGameObjectsWithTag( "Enemy" ) );
		Assert.False( Find( "EnemySpawner" ).GetComponent<SpawnManager>().enabled );
		// After R the timer stays hidden and the spawner off until play is clicked, which starts
		// CountDown with 120 seconds, where Restart on the pause page gives 60.
		Assert.False( EventManager.Instance._ShowTimer );
		Click( "play" );
		Assert.True( EventManager.Instance.IsInvoking( "CountDown" ) );
		Assert.Equal( 120, EventManager.Instance.TotalSeconds );
	}

	[Fact]
	public void PauseStopsTheRoundAndItsPageResumesOrRestarts()
	{
		StartRound();
		Wait( 2f );
		Press( KeyCode.P );
		Wait( 1f );
		Assert.True( Shows( "Paused" ) && Shows( "Resume" ) && Shows( "Restart" ) && Shows( "also toggle the pause menu" ) );
		int left = EventManager.Instance.TotalSeconds;
		Transform wolf = GameObject.FindGameObjectsWithTag( "Enemy" )[ 0 ].transform;
		Vector3 at = wolf.position;
		Drive( KeyCode.W, 1f );
		// While paused, one second of W changes nothing: the countdown, a wolf and the tank at its
		// start all stay as they were.
		Assert.Equal( left, EventManager.Instance.TotalSeconds );
		Near( at, wolf.position );
		Near( new Vector3( 165f, 0f, 128f ), Tank.position );
		Click( "Resume" );
		Wait( 1.1f );
		Assert.False( PauseMenu.Instance.enabled );
		Assert.True( EventManager.Instance.TotalSeconds < left );
		Assert.False( at == wolf.position );
		// P twice resumes at once, and the wolf moves again within half a second.
		Press( KeyCode.P );
		at = wolf.position;
		Press( KeyCode.P );
		Wait( 0.5f );
		Assert.False( at == wolf.position );
		Click( "pause" );
		Wait( 1f );
		GameObject fence = Find( "Fence(Clone)" );
		Click( "Restart" );
		Assert.False( PauseMenu.Instance.enabled );
		Assert.Equal( 60, EventManager.Instance.TotalSeconds );
		Assert.True( fence == null );
	}

	[Fact]
	public void TheSettingsPageTogglesMusicSoundAndQuality()
	{
		Click( "settings" );
		Wait( 1f );
		Assert.True( Shows( "Music" ) && Shows( "Sound" ) && Shows( "Quality" ) );
		// M stops the music; AudioSource.Pause writes the paused line checked next.
		Press( KeyCode.M );
		Assert.False( EventManager.Instance._Music.audio.isPlaying );
		Assert.Contains( "sound: farm theme paused", Log.ToString() );
		Press( KeyCode.S );
		Press( KeyCode.Q );
		// Q selects the third of the three levels, which QualitySettings logs as level 4.
		Assert.Equal( new[] { false, false, true }, SettingsMenu.Instance.QualityLevels );
		Assert.Contains( "quality level: 4", Log.ToString() );
		// A click at this fixed screen point turns the music back on.
		Click( 502f, 304f );
		Assert.True( EventManager.Instance._Music.audio.isPlaying );
		EventManager.Instance._Music.audio.Pause();
		Press( KeyCode.M );
		Assert.False( EventManager.Instance._Music.audio.isPlaying );
		Click( "close" );
		// With sound turned off by S, damage still spawns the hit effect, but no fence hit sound
		// reaches the log.
		Find( "fence" ).GetComponent<Fence>().TakeDamage();
		Assert.NotNull( Find( "FenceHit(Clone)" ) );
		Assert.Equal( 0, Count( "fence hit" ) );
	}

	[Fact]
	public void APickupGivesATimedPowerUp()
	{
		StartRound();
		// Turning right for 0.9 s and driving for 1.2 s runs over a pickup: the boost triples the
		// speed from 0.1 to 0.3, ends within 20 seconds, and a new pickup is out by then.
		Drive( KeyCode.D, 0.9f );
		Drive( KeyCode.W, 1.2f );
		Assert.NotNull( Tank.GetComponent<SpeedBoost>() );
		Assert.Equal( 0.3f, MoveByMouse.Instance.Speed, 3 );
		Assert.True( Shows( "SPEED!" ) );
		Assert.Contains( "sound: speed up plays", Log.ToString() );
		Assert.NotNull( Find( "SpeedEffect(Clone)" ) );
		Assert.True( Entry( "powerup bar" ).Rect.width > 140f );
		Wait( 20f );
		Assert.Null( Tank.GetComponent<SpeedBoost>() );
		Assert.Equal( 0.1f, MoveByMouse.Instance.Speed, 3 );
		Assert.NotNull( Find( "PowerupPickup(Clone)" ) );
	}

	[Fact]
	public void TheQuestionBlockOpensHintPages()
	{
		ToGame();
		Drive( KeyCode.D, 0.3f );
		Drive( KeyCode.W, 1.2f );
		Wait( 2.5f );
		// The hint camera sits where the greeting flight ended.
		Near( new Vector3( 165.3505f, 3.519876f, 128.3507f ), Camera.main.transform.position );
		Assert.True( Shows( "Shoot the <color=#FF0000>wolves</color>" ) );
		Click( "next arrow" );
		Engine.Frame();
		Assert.True( Shows( "glowing <color=#1464EA>power-ups</color>" ) );
		Click( "back arrow" );
		Assert.Equal( 0, GronkSpeak.Instance.CurrentText );
		Click( "close" );
		Wait( 1.1f );
		Assert.False( GronkSpeak.Instance.ShowTextArray );
		// Closing the hints parents the camera to the tank, 12 up and 5 behind it.
		Assert.True( Camera.main.transform.parent == Tank );
		Near( new Vector3( 0f, 12f, -5f ), Camera.main.transform.localPosition );
		Assert.True( MoveByMouse.Instance.enabled );
	}

	[Fact]
	public void LeavingTheArenaSendsTheTankBack()
	{
		ToGame();
		// At 5 units a second, 4.6 seconds of S would back the tank from z 128 to about 105, so
		// ending between 126 and 128 means it was sent back.
		Drive( KeyCode.S, 4.6f );
		Assert.InRange( Tank.position.z, 126f, 128f );
		Assert.True( Shows( "Why are you leaving? I need your help!" ) );
		Wait( 2f );
		Assert.False( Shows( "Why are you leaving?" ) );
	}

	[Fact]
	public void ShootingTheBarrelBlowsUpTheWolvesAroundIt()
	{
		StartRound();
		Wait( 8f );
		GameObject barrel = Find( "barrel_o_fun" );
		// The wolves within 14.5 units of the barrel before the shot are the ones the blast must
		// kill.
		Enemy[] near = Object.FindObjectsOfType<Enemy>().Where( e => ( e.transform.position - barrel.transform.position ).magnitude < 14.5f ).ToArray();
		Assert.NotEmpty( near );
		ClickOn( barrel.transform.position + new Vector3( 0f, 0.6f, 0f ) );
		Wait( 1f );
		Assert.True( barrel == null );
		Assert.NotNull( Find( "BarrelExplosion(Clone)" ) );
		Assert.All( near, e => Assert.True( e.Health <= 0f ) );
	}

	[Fact]
	public void TheHudShowsTimerBestTimeMapBubblesAndCrosshair()
	{
		StartRound();
		Wait( 1f );
		Assert.True( Shows( "58" ) && Shows( "BEST TIME: 0" ) && Shows( "minimap" ) );
		// GUI.Draw writes a style's background name in place of empty text, so the two clock
		// textures show up as entries with the text clock.
		Assert.Equal( 2, Engine.Gui.Count( d => d.Text == "clock" ) );
		Assert.True( Shows( "Power-up! Run me over" ) && Shows( "Shoot the <color=#FF0000>barrel</color>" ) );
		Assert.Contains( "cursor: crosshair", Log.ToString() );
	}

	[Fact]
	public void CloudsAndWaterScrollAndTheWindmillAnswersTheMouse()
	{
		Wait( 1f );
		// After one second the clouds have scrolled 0.1 along x and the water -0.1 along y, to two
		// decimals.
		Assert.Equal( 0.1f, Find( "Clouds" ).renderer.material.mainTextureOffset.x, 2 );
		Assert.Equal( -0.1f, Find( "Water" ).renderer.material.mainTextureOffset.y, 2 );
		Material windmill = Find( "Windmill" ).renderer.material;
		// Clicking the windmill makes Physics.Step send it mouse messages, so it turns yellow and
		// creaks; moving the mouse to the top-left corner sends OnMouseExit and it goes back to
		// white.
		ClickOn( Find( "Windmill" ).transform.position + new Vector3( 0f, 2f, 0f ) );
		Assert.Equal( Color.yellow, windmill.color );
		Assert.Contains( "sound: windmill creak plays", Log.ToString() );
		Engine.MouseAt( 0f, 0f );
		Engine.Frame();
		Assert.Equal( Color.white, windmill.color );
	}

	[Fact]
	public void CreateMenuMakesEachTypeInFrontOfTheCamera()
	{
		// The third item says where the enabled animator must be: empty skips both that check and
		// the camera-parent check, null means the menu itself, otherwise the named child.
		var menus = new[] { ( MenuManager.MenuType.TUTORIAL, "TutorialMenu(Clone)", "" ), ( MenuManager.MenuType.LOSE, "LoseMenu(Clone)", "Lose" ),
			( MenuManager.MenuType.WIN, "WinMenu(Clone)", "Win" ), ( MenuManager.MenuType.PAUSE, "PauseMenu(Clone)", "Pause" ),
			( MenuManager.MenuType.INTRO, "IntroMenu(Clone)", null ), ( MenuManager.MenuType.MAIN, "MainMenu(Clone)", "" ) };
		GameObject previous = Find( "MainMenu(Clone)" );
		foreach( var (type, name, child) in menus )
		{
			MenuManager.Instance.CreateMenu( type );
			Engine.Frame();
			GameObject menu = Find( name );
			// Each CreateMenu removes the menu made before it.
			Assert.True( previous == null );
			Assert.True( child == "" || menu.transform.parent == Camera.main.transform );
			Assert.True( child == "" || ( child == null ? menu : menu.transform.FindChild( child ).gameObject ).GetComponent<Animator>().enabled );
			previous = menu;
		}
		// Making the lose and win menus also sets both end flags.
		Assert.True( EventManager.Instance.LoseGame && EventManager.Instance.WinGame );
	}

	[Fact]
	public void MoveGameCamTweensTheCameraAndCallsBackOnce()
	{
		int calls = 0;
		// The callback must not run during the flight, nor more than once; driving is off while
		// the camera moves.
		CameraController.Instance.MoveGameCam( new Vector3( 160f, 20f, 120f ), new Vector3( 30f, 10f, 0f ), delegate { calls++; }, 2 );
		Assert.False( MoveByMouse.Instance.enabled );
		Wait( 1f );
		Assert.Equal( 0, calls );
		Wait( 1.1f );
		Near( new Vector3( 160f, 20f, 120f ), Camera.main.transform.position );
		// eulerAngles are in [0, 360), so the target (30, 10, 0) is compared as given.
		Near( new Vector3( 30f, 10f, 0f ), Camera.main.transform.rotation.eulerAngles );
		Wait( 1f );
		Assert.Equal( 1, calls );
	}
}
