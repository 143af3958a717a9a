/*
 * Each test drives the built scene through the engine's frames, either by key and mouse input from
 * Play or by setting singleton fields such as EventManager.Instance.WinGame directly, then reads
 * back GUI entries, component fields, transforms or the captured log. The Spawner and Faded
 * helpers build objects while inactive so their fields are set before the component first runs.
 * Tests that fix Random.seed do so just before the call that draws, so the same branch is taken
 * each run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void TheTimerAndBestTimeShowMinutesAndSecondsOrSecondsAlone()
	{
		// Seconds of 60 or more show as "m : ss"; below 60 only two padded digits show, so 65
		// gives "1 : 05" and 9 gives "09".
		EventManager.Instance.ShowTimer( true );
		EventManager.Instance.TotalSeconds = 65;
		Engine.Frame();
		Assert.NotNull( Entry( "1 : 05" ) );
		EventManager.Instance.TotalSeconds = 9;
		Engine.Frame();
		Assert.NotNull( Entry( "09" ) );
		foreach( var (seconds, shown) in new[] { ( 125, "2 : 05" ), ( 42, "42" ), ( 7, "07" ) } )
		{
			// GetBestTime formats the same way, so 125 gives "2 : 05" and 7 gives "07".
			EventManager.Instance.BestTime = seconds;
			Assert.Equal( shown, MenuManager.Instance.GetBestTime() );
		}
	}

	[Fact]
	public void ThePowerUpBarIsCappedAndTurnsRedAtFortyPercent()
	{
		GameGUI.Instance.ShowPlayBtn = true;
		PowerupMeter.Instance.AddSeconds( 30 );
		PowerupMeter.Instance.StartTimer();
		Engine.Frame();
		// 30 added seconds give a width of 142.5; after 11 more seconds the width is 60 and the
		// colour has changed from white to red.
		Assert.Equal( 142.5f, Entry( "powerup bar" ).Rect.width );
		Wait( 10f );
		Assert.Equal( Color.white, Entry( "powerup bar" ).Color );
		Wait( 1f );
		Assert.Equal( 60f, Entry( "powerup bar" ).Rect.width );
		Assert.Equal( Color.red, Entry( "powerup bar" ).Color );
	}

	[Fact]
	public void QCyclesTheQualityLevelsWithOneAlwaysOn()
	{
		Click( "settings" );
		Wait( 1f );
		// The first Q press turns on the third level, and each later press moves the single true
		// entry on, wrapping to the first.
		foreach( bool[] levels in new[] { new[] { false, false, true }, new[] { true, false, false }, new[] { false, true, false } } )
		{
			Press( KeyCode.Q );
			Assert.Equal( levels, SettingsMenu.Instance.QualityLevels );
		}
		// A click at this fixed point leaves the levels as they are, and the log holds exactly
		// three quality-level lines, one per Q press.
		Click( 552f, 464f );
		Assert.Equal( new[] { false, true, false }, SettingsMenu.Instance.QualityLevels );
		Assert.Equal( 3, Count( "quality level" ) );
	}

	[Fact]
	public void SpawnersKeepTheirCountAndStopWhenPausedOrOver()
	{
		// A MaxSpawnCount of -1 keeps spawning; 2 stops after two.
		SpawnManager two = Spawner( "Two", 2 ), many = Spawner( "Many", -1 );
		Wait( 4.5f );
		Assert.Equal( 2, Spawned( "Two" ) );
		Assert.Equal( 5, Spawned( "Many" ) );
		// Spawned objects appear at the child "Point" at world x 0, not at the spawner's own x of
		// 1.
		Assert.Contains( Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Many(Clone)" && t.position.x == 0f );
		// While SettingsMenu is enabled the count holds at 5; one more appears in the second after
		// it is disabled.
		SettingsMenu.Instance.enabled = true;
		Wait( 2f );
		Assert.Equal( 5, Spawned( "Many" ) );
		SettingsMenu.Instance.enabled = false;
		Wait( 1f );
		Assert.Equal( 6, Spawned( "Many" ) );
		// Once WinGame is set, spawning stops and the spawner disables itself.
		EventManager.Instance.WinGame = true;
		Wait( 2f );
		Assert.Equal( 6, Spawned( "Many" ) );
		Assert.False( many.enabled );
	}

	static SpawnManager Spawner( string name, int maxCount )
	{
		var g = new GameObject( name );
		// The object stays inactive until its fields are set, so the component starts with the
		// interval, count and child point already in place.
		g.SetActive( false );
		SpawnManager spawner = g.AddComponent<SpawnManager>();
		spawner.GameObjectToSpawn = new GameObject( name );
		Engine.MarkPrefab( spawner.GameObjectToSpawn );
		spawner.MinSpawnInterval = spawner.MaxSpawnInterval = 1f;
		spawner.MaxSpawnCount = maxCount;
		g.transform.position = new Vector3( 1f, 0f, 0f );
		// Setting the parent keeps the child's world position, so the point stays at world x 0
		// while the spawner sits at x 1.
		new GameObject( "Point" ).transform.parent = g.transform;
		g.SetActive( true );
		return spawner;
	}

	static int Spawned( string name ) => Object.FindObjectsOfType<Transform>().Count( t => t.gameObject.name == name + "(Clone)" );

	[Fact]
	public void TheFenceTakesNoDamageWhilePausedAndLosesOnlyOnce()
	{
		Fence fence = Find( "fence" ).GetComponent<Fence>();
		Transform joint = Find( "joint1" ).transform;
		// Hits while paused or after a win leave the joint unrotated.
		PauseMenu.Instance.enabled = true;
		fence.TakeDamage();
		Assert.Equal( 0f, joint.localRotation.eulerAngles.x );
		PauseMenu.Instance.enabled = false;
		EventManager.Instance.WinGame = true;
		fence.TakeDamage();
		EventManager.Instance.WinGame = false;
		Assert.Equal( 0f, joint.localRotation.eulerAngles.x );
		for( int i = 0; i < 12; i++ )
		{
			fence.TakeDamage();
		}
		// Of twelve hits only ten play the hit sound, the joint ends at 270 degrees, and only one
		// iTween is added to the menu object.
		Assert.True( EventManager.Instance.LoseGame );
		Assert.Equal( 270f, joint.localRotation.eulerAngles.x, 2 );
		Assert.Equal( 10, Count( "sound: fence hit plays" ) );
		Assert.Single( MenuManager.Instance.gameObject.GetComponents<iTween>() );
	}

	[Fact]
	public void ADeadWolfDiesAndAFlattenedOneIsRemovedWithoutDying()
	{
		GameObject dead = Spawn( "EnemySpawner", new Vector3( 150f, 0f, 150f ) );
		// The seed is set before CheckHealth, which draws randomly; with seed 1 a dead wolf sets
		// "Die" and adds one doober.
		Random.seed = 1;
		dead.GetComponent<Enemy>().Health = 0f;
		dead.GetComponent<Enemy>().CheckHealth();
		Assert.True( dead.GetComponent<Animator>().GetBool( "Die" ) );
		Assert.Single( DooberCreator.Instance.Doobers );
		Random.seed = 0;
		// A wolf spawned on the tank is flattened to a y scale of 0.1 without dying or adding a
		// doober.
		GameObject flat = Spawn( "EnemySpawner", Tank.position );
		Engine.Frame();
		Assert.Equal( 0.1f, flat.transform.localScale.y );
		Assert.False( flat.GetComponent<Animator>().GetBool( "Die" ) );
		Assert.Single( DooberCreator.Instance.Doobers );
		Random.seed = 1;
		// Calling CheckHealth again on a wolf already dying adds no second doober.
		dead.GetComponent<Enemy>().CheckHealth();
		Assert.Single( DooberCreator.Instance.Doobers );
		Wait( 1.1f );
		Assert.True( dead == null && flat == null );
		// Both wolves are gone within 1.1 seconds, and each leaves one WolfDeath clone.
		Assert.Equal( 2, Object.FindObjectsOfType<Transform>().Count( t => t.gameObject.name == "WolfDeath(Clone)" ) );
	}

	[Fact]
	public void HintsAreRefusedDuringARound()
	{
		StartRound();
		// Driving during a round brings up the refusal message instead of the hint text; the
		// message clears within 1.1 seconds and the camera stays parented to the tank.
		Drive( KeyCode.D, 0.3f );
		Drive( KeyCode.W, 1.2f );
		Assert.True( Shows( "You can't get hints during fights!" ) );
		Assert.False( GronkSpeak.Instance.ShowTextArray );
		Wait( 1.1f );
		Assert.False( Shows( "You can't get hints during fights!" ) || GronkSpeak.Instance.ShowTextArray );
		Assert.True( Camera.main.transform.parent == Tank );
	}

	[Fact]
	public void ABoostPickedTwiceCountsOnceAndIsUndoneWhenItEnds()
	{
		// Each seed is used twice, so every boost is picked up twice and must still be added only
		// once.
		foreach( int roll in new[] { 2, 2, 1, 1, 3, 3 } )
		{
			Random.seed = roll;
			Spawn( "PowerupSpawner", Tank.position );
			Wait( 0.1f );
		}
		Assert.Single( Tank.gameObject.GetComponents<SpeedBoost>() );
		Assert.Single( Tank.gameObject.GetComponents<RapidFireBoost>() );
		Assert.Single( Tank.gameObject.GetComponents<BigTreadsBoost>() );
		Assert.Equal( 0.35f, MoveByMouse.Instance.Speed, 3 );
		Assert.Equal( 0.75f, RotateByMouse.Instance.ReloadInterval, 3 );
		Assert.Equal( 0.2f, Tank.position.y, 3 );
		Near( new Vector3( 1.5f, 1.5f, 1.75f ), MoveByMouse.Instance.RightTread.localScale );
		// After 20 seconds speed, reload interval and height return to 0.1, 1 and 0.
		Wait( 20f );
		Assert.Equal( 0.1f, MoveByMouse.Instance.Speed, 3 );
		Assert.Equal( 1f, RotateByMouse.Instance.ReloadInterval, 3 );
		Assert.Equal( 0f, Tank.position.y, 3 );
	}

	[Fact]
	public void TheMainMenuIgnoresEarlyKeysAndTheSettingsButton()
	{
		// A W at 1 second is too early and the menu stays; a W while settings are open is ignored
		// too.
		Wait( 1f );
		Press( KeyCode.W );
		Wait( 1.6f );
		Click( "settings" );
		Wait( 1f );
		Press( KeyCode.W );
		Assert.True( SettingsMenu.Instance.enabled );
		Click( "close" );
		Assert.NotNull( Find( "MainMenu(Clone)" ) );
		Press( KeyCode.W );
		Assert.Null( Find( "MainMenu(Clone)" ) );
	}

	[Fact]
	public void BoundariesAndShellsActByTag()
	{
		// A wolf spawned at x 123 is held below x 124, and a shell spawned above the tank is not
		// removed by it.
		GameObject outside = Spawn( "EnemySpawner", new Vector3( 123f, 0f, 140f ) );
		GameObject near = Spawn( "EnemySpawner", new Vector3( 140f, 0f, 150f ) ), far = Spawn( "EnemySpawner", new Vector3( 140f, 0f, 160f ) );
		Object.Instantiate( RotateByMouse.Instance.Projectile, Tank.position + new Vector3( 0f, 0.75f, 0f ), Quaternion.identity );
		Engine.Frame();
		Assert.True( outside.transform.position.x < 124f );
		Assert.NotNull( Find( "Shell(Clone)" ) );
		// A plain shell leaves the near wolf at 50 health; after ABombBoost is added, a shell
		// leaves the far wolf at 0.
		Object.Instantiate( RotateByMouse.Instance.Projectile, new Vector3( 143.5f, 0.05f, 150f ), Quaternion.identity );
		Engine.Frame();
		Tank.gameObject.AddComponent<ABombBoost>();
		Object.Instantiate( RotateByMouse.Instance.Projectile, new Vector3( 143.5f, 0.05f, 160f ), Quaternion.identity );
		Engine.Frame();
		Assert.Equal( 50f, near.GetComponent<Enemy>().Health );
		Assert.Equal( 0f, far.GetComponent<Enemy>().Health );
	}

	[Fact]
	public void EveryLiveShellMovesEachFrame()
	{
		GameObject gone = new GameObject( "Gone" ), shell = new GameObject( "Shell" );
		// The first bullet's object is destroyed before the frames run, so the update must pass
		// over it and still move the live shell to z 2.
		RotateByMouse.Instance.Bullets.Add( new Bullet( Vector3.zero, Vector3.zero, gone ) );
		RotateByMouse.Instance.Bullets.Add( new Bullet( Vector3.zero, new Vector3( 0f, 0f, 10f ), shell ) );
		Object.Destroy( gone );
		Engine.Frame();
		Engine.Frame();
		Near( new Vector3( 0f, 0f, 2f ), shell.transform.position );
	}

	[Fact]
	public void DoobersBounceDampenedThenFadeAndExpire()
	{
		DooberCreator doobers = DooberCreator.Instance;
		doobers.FireDoober( doobers.GemDoober, new Vector3( 0f, -300f, 0f ), new Vector3( 500f, 400f, 0f ) );
		DooberCreator.Doober doober = doobers.Doobers[ 0 ];
		Engine.Frame();
		Assert.True( doober.DrawRect.y < 368f );
		float fall = 0f;
		// Each frame adds 980 * 0.02 to the y velocity; fall holds the value expected just before
		// the first bounce.
		while( doober.RemainingBounces == doobers.MaxBounces )
		{
			fall = doober.Velocity.y + 980f * 0.02f;
			Engine.Frame();
		}
		// The bounce reverses that velocity scaled by 0.8 and sets the rect back to the target y
		// of 400.
		Assert.Equal( -0.8f * fall, doober.Velocity.y, 2 );
		Assert.Equal( 400f, doober.DrawRect.y );
		// Just before its lifetime ends the doober has stopped and is partly faded; 0.2 seconds
		// later it is removed.
		Wait( doober.Lifetime - 0.1f );
		Assert.True( doober.Velocity == Vector3.zero );
		Assert.InRange( Entry( "gem" ).Color.a, 0.01f, 0.99f );
		Wait( 0.2f );
		Assert.Empty( doobers.Doobers );
	}

	[Fact]
	public void FadesGoInOutAndPingPong()
	{
		Material fadeIn = Faded( Fade.FadeType.IN ), fadeOut = Faded( Fade.FadeType.OUT ), pingPong = Faded( Fade.FadeType.PINGPONG );
		// After 0.1 seconds all three alphas are 0.5; by 0.3 seconds the ping-pong alpha rises
		// again while the fade-out alpha has gone below zero.
		Assert.Equal( 0f, fadeIn.color.a );
		Wait( 0.1f );
		Assert.Equal( 0.5f, fadeIn.color.a, 3 );
		Assert.Equal( 0.5f, fadeOut.color.a, 3 );
		Assert.Equal( 0.5f, pingPong.color.a, 3 );
		Wait( 0.2f );
		float a = pingPong.color.a;
		Engine.Frame();
		Assert.True( pingPong.color.a > a && fadeOut.color.a < 0f );
	}

	static Material Faded( Fade.FadeType type )
	{
		var g = new GameObject( "Faded" );
		g.SetActive( false );
		g.AddComponent<Renderer>().material = new Material();
		g.AddComponent<Fade>().CurrentFadeType = type;
		g.SetActive( true );
		return g.renderer.material;
	}

	[Fact]
	public void DestroyByTimeRemovesItsObjectAndLeavesItsEffect()
	{
		DestroyByTime timed = new GameObject( "Timed" ).AddComponent<DestroyByTime>();
		timed.ParticleEffect = ParticleManager.Instance.FenceHit;
		// Due at 0.5 seconds: the object still exists at 0.48 and is gone by 0.54, leaving a
		// FenceHit clone and the hit sound in the log.
		timed.Activate( 0.5f );
		Wait( 0.48f );
		Assert.NotNull( Find( "Timed" ) );
		Wait( 0.06f );
		Assert.Null( Find( "Timed" ) );
		Assert.NotNull( Find( "FenceHit(Clone)" ) );
		Assert.Contains( "sound: fence hit plays", Log.ToString() );
	}

	[Fact]
	public void CameraRotateAroundAndPlayerControllerMoveWhatTheyCarry()
	{
		var g = new GameObject( "Orbit" );
		g.SetActive( false );
		CameraRotateAround orbit = g.AddComponent<CameraRotateAround>();
		orbit.Target = Tank;
		// At 90 degrees a second, one second turns the camera's offset from the tank a quarter
		// turn about the up axis.
		orbit.Speed = 90f;
		g.SetActive( true );
		Vector3 from = Camera.main.transform.position - Tank.position;
		Wait( 1f );
		Near( Tank.position + Quaternion.AngleAxis( 90f, Vector3.up ) * from, Camera.main.transform.position );
		Transform driver = new GameObject( "Driver" ).AddComponent<PlayerController>().transform;
		// Holding W for 1 second moves the driver 7.5 along z; holding D for 0.5 seconds turns it
		// 25 degrees, 50 a second.
		Drive( KeyCode.W, 1f );
		Near( new Vector3( 0f, 0f, 7.5f ), driver.position );
		Drive( KeyCode.D, 0.5f );
		Assert.Equal( 25f, driver.rotation.eulerAngles.y, 3 );
	}
}
