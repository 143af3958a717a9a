/*
 * Creates every scene object through small helpers that place it, parent it and set its fields,
 * and hangs the references of the GameManager, GUI and spawners on templates built by Player,
 * Fence, Wolf and the others. Templates go through Prefab, so frames, Find and physics skip them
 * until Instantiate makes a live copy. Nothing is woken here: before the first frame AddComponent
 * only attaches, and Engine.Frame then sends Awake to every live component at once. A behaviour
 * set disabled here still gets Awake on that frame, but no OnEnable, Start or Update while it
 * stays off.
 */
using UnityEngine;

/// <summary>
/// Builds the farm scene and its prefabs, the part that the Unity editor's scene file plays: every
/// object and field that the scripts look up. Art and sound are named placeholders.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Clears the engine and builds the scene; the first frame wakes it.
	/// </summary>
	public static void Build()
	{
		// Reset replaces the whole world and puts Random.seed at 0, so objects from an earlier
		// build are gone and every build starts from the same seed.
		Engine.Reset();

		GameObject cam = Obj( "Main Camera", 0f, 0f, 0f );
		// MainCamera is the tag that Camera.main looks for in Unity; Program.Show reads screen
		// points through Camera.main.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraController>();

		// An empty marker: only its position is set and nothing is attached.
		Obj( "FenceTrigger", 150.8658f, 0f, 135.1159f );
		// The box is 80 by 1 by 80 around y -0.5, so its top face lies at y 0 and it covers x
		// 117.5 to 197.5 and z 100 to 180.
		Obj( "Ground", 157.5f, -0.5f, 140f ).AddComponent<BoxCollider>().size = new Vector3( 80f, 1f, 80f );
		// Four trigger walls 2 thick stand on the ground. Their inner faces sit at z 104 and 176
		// and at x 124 and 191, so the enclosed area is 67 by 72.
		Boundary( "North", 157.5f, 177f, 80f, 2f );
		Boundary( "South", 157.5f, 103f, 80f, 2f );
		Boundary( "West", 123f, 140f, 2f, 80f );
		Boundary( "East", 192f, 140f, 2f, 80f );

		GameObject enemySpawner = Obj( "EnemySpawner", 160f, 0f, 160f );
		Spawner( enemySpawner, Wolf(), -1, 8f ).enabled = false;
		// Children take local positions, so the two spawn points lie at world (148, 0, 162) and
		// (168, 0, 158).
		Obj( "SpawnPoint", -12f, 0f, 2f, enemySpawner );
		Obj( "SpawnPoint", 8f, 0f, -2f, enemySpawner );

		GameObject powerupSpawner = Obj( "PowerupSpawner", 172f, 0f, 128f );
		Spawner( powerupSpawner, Pickup(), 2, 4f ).enabled = false;
		// These are world (170, 0, 128) and (174, 0, 128), one either side of the spawner.
		Obj( "SpawnPoint", -2f, 0f, 0f, powerupSpawner );
		Obj( "SpawnPoint", 2f, 0f, 0f, powerupSpawner );

		GameObject gronk = Obj( "Gronk", 170.5f, 0f, 134.5f );
		gronk.AddComponent<Animator>();
		GronkSpeak speak = gronk.AddComponent<GronkSpeak>();
		speak.SpeechRect = new Rect( 0f, 0f, 300f, 350f );
		speak.BubbleRect = new Rect( 0f, 0f, 300f, 250f );
		speak.TextRect = new Rect( 50f, 40f, 225f, 100f );
		speak.X = -75f;
		speak.Y = 250f;
		speak.SpeechTextArray = new[] {
			"Shoot the <color=#FF0000>wolves</color> before they break my fence!",
			"Run over the glowing <color=#1464EA>power-ups</color> to get stronger.",
			"Shoot the <color=#FF0000>barrel</color> when the wolves come near it." };
		speak.BackArrowStyle = Style( "back arrow" );
		speak.NextArrowStyle = Style( "next arrow" );
		speak.CloseStyle = Style( "close" );

		GameObject manager = Obj( "GameManager", 0f, 0f, 0f );
		EventManager events = manager.AddComponent<EventManager>();
		// Player, Fence and FarmAnimals are templates, outside frames and physics; only copies
		// made by Instantiate are live.
		events.Player = Player();
		events.Fence = Fence();
		events.FarmAnimals = FarmAnimals();
		// Music is a template, so its playOnAwake AudioSource plays only when a copy wakes, not at
		// load.
		events.Music = Prefab( Obj( "Music", 0f, 0f, 0f ) );
		Sound( events.Music, "farm theme", true );
		events.Skymap = new Material { name = "sky" };
		events.Clock = Tex( "clock" );
		events.WinCount = 1;
		MenuManager menus = manager.AddComponent<MenuManager>();
		menus.MainMenu = Prefab( Obj( "MainMenu", 0f, 0f, 0f ) );
		// Clone copies each component's enabled flag, so MainMenu is off in every copy as well.
		menus.MainMenu.AddComponent<MainMenu>().enabled = false;
		menus.TutorialMenu = Prefab( Obj( "TutorialMenu", 0f, 0f, 0f ) );
		menus.LoseMenu = Menu( "LoseMenu", "Lose" );
		menus.WinMenu = Menu( "WinMenu", "Win" );
		menus.Pause = Menu( "PauseMenu", "Pause" );
		// With a null child the animator sits on IntroMenu itself; the other three menus hold it
		// on a child named Lose, Win or Pause.
		menus.Intro = Menu( "IntroMenu", null );
		menus.ButtonRect = new Rect( 50f, 250f, 300f, 50f );
		LoadScreen load = manager.AddComponent<LoadScreen>();
		load.SplashScreen = Tex( "splash" );
		load.EmptyBar = Tex( "empty bar" );
		load.Bar = Tex( "bar" );
		manager.AddComponent<DooberCreator>().GemDoober = Tex( "gem" );
		ParticleManager particles = manager.AddComponent<ParticleManager>();
		// The four boost effects are timed and carry DestroyByTime; WolfDeath and FenceHit do not.
		particles.DeadEffect02 = Effect( "WolfDeath", "wolf death", false );
		particles.FenceHit = Effect( "FenceHit", "fence hit", false );
		particles.SpeedBoost = Effect( "SpeedEffect", "speed up", true );
		particles.RapidFireBoost = Effect( "RapidFireEffect", "rapid fire", true );
		particles.ExplosiveShot = Effect( "ExplosiveShotEffect", "explosive shots", true );
		particles.MonsterTankBoost = Effect( "MonsterTankEffect", "monster tank", true );

		GameObject gui = Obj( "GUI", 0f, 0f, 0f );
		GameGUI gameGui = gui.AddComponent<GameGUI>();
		gameGui.Play = Tex( "play" );
		gameGui.Pause = Tex( "pause" );
		gameGui.Settings = Tex( "settings" );
		gameGui.TalkBubble = Tex( "talk bubble" );
		gameGui.BtnStyle = Style( "button" );
		gameGui.HoverColor = new Color( 1f, 0.9f, 0.5f, 1f );
		// Page gives both pages the same rects and styles, and starts them disabled at PageY -450.
		PauseMenu pause = Page( gui.AddComponent<PauseMenu>(), "Paused" );
		pause.Buttons = new[] { "Resume", "Restart" };
		pause.FooterRect = new Rect( 0f, 230f, 500f, 30f );
		SettingsMenu settings = Page( gui.AddComponent<SettingsMenu>(), "Settings" );
		settings.Labels = new[] { "Music", "Sound", "Quality" };
		// Both fields hold one array, so a change to a label shows through either field.
		settings.ShadowLabels = settings.Labels;
		settings.Toggles = new[] { true, true };
		settings.QualityLevels = new[] { false, true, false };
		settings.SoundOn = true;
		settings.LabelRect = new Rect( 0f, 0f, 110f, 40f );
		settings.ButtonRect = new Rect( 120f, 100f, 40f, 40f );
		settings.ToggleStyle = new GUIStyle();
		settings.ToggleStyle.focused.background = Tex( "on" );
		settings.ToggleStyle.active.background = Tex( "off" );
		Bubble( gui, "Press <color=#1464EA>Play</color> to start the fight!", false, -330f, -200f ).enabled = false;

		GameObject block = Obj( "QuestionBlock", 168f, 1f, 134f );
		block.AddComponent<QuestionBlock>();
		// A trigger cube around the block's own position, reaching from y 0.5 to 1.5.
		Box( block, Vector3.zero, new Vector3( 1f, 1f, 1f ), true );
		Bubble( block, "Drive into me for <color=#1464EA>hints!</color>", true, -50f, 80f );

		GameObject glow = Obj( "Powerup", 172f, 0f, 128f );
		glow.AddComponent<Renderer>().material = new Material { name = "glow" };
		glow.AddComponent<Fade>().CurrentFadeType = Fade.FadeType.PINGPONG;
		Bubble( glow, "I'm a <color=#FF0000>Power-up! Run me over</color> to get me.", true, -50f, 80f ).enabled = false;

		GameObject barrel = Obj( "barrel_o_fun", 155.5f, 0f, 148f );
		// A solid box from the barrel's base up to y 1.2, its centre raised by half its height.
		Box( barrel, new Vector3( 0f, 0.6f, 0f ), new Vector3( 1f, 1.2f, 1f ), false );
		barrel.AddComponent<ExplosiveBarrel>().ExplosiveEffect = Effect( "BarrelExplosion", null, false );
		Bubble( barrel, "Shoot the <color=#FF0000>barrel</color> to blow up the wolves!", true, -50f, 80f ).enabled = false;

		GameObject windmill = Obj( "Windmill", 175f, 0f, 140f );
		windmill.AddComponent<Renderer>().material = new Material { name = "windmill" };
		Box( windmill, new Vector3( 0f, 2f, 0f ), new Vector3( 2f, 4f, 2f ), false );
		MouseEvent mouseEvent = windmill.AddComponent<MouseEvent>();
		mouseEvent.BehaviorName = "Windmill";
		mouseEvent.FunctionCall = "Play";
		mouseEvent.HighlightColor = Color.yellow;
		windmill.AddComponent<SoundEffect>().Clip = new AudioClip { name = "windmill creak" };

		GameObject clouds = Obj( "Clouds", 150f, 40f, 150f );
		clouds.AddComponent<Renderer>().material = new Material { name = "clouds" };
		clouds.AddComponent<CloudFlow>();
		GameObject water = Obj( "Water", 130f, 0f, 120f );
		water.AddComponent<Renderer>().material = new Material { name = "water" };
		water.AddComponent<WaterFlow>();
		Minimap minimap = Obj( "Minimap", 0f, 0f, 0f ).AddComponent<Minimap>();
		minimap.Map = new RenderTexture { name = "minimap" };
		minimap.MapMaterial = new Material { name = "minimap" };
		CrossHair crossHair = Obj( "CrossHair", 0f, 0f, 0f ).AddComponent<CrossHair>();
		crossHair.yourCursor = Tex( "crosshair" );
		crossHair.enabled = false;
	}

	/// <summary>
	/// The parent is set before the local position, so x, y, z are relative to the parent; with no
	/// parent the object is a root and they are world coordinates.
	/// </summary>
	static GameObject Obj( string name, float x, float y, float z, GameObject parent = null )
	{
		var g = new GameObject( name );
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3( x, y, z );
		return g;
	}

	/// <summary>
	/// Clone builds fresh objects without the flag, so copies are live while the template, and
	/// through Live every child under it, stays out of frames, Find and physics.
	/// </summary>
	static GameObject Prefab( GameObject g )
	{
		Engine.MarkPrefab( g );
		return g;
	}

	/// <summary>
	/// Each call makes a new 64 by 64 texture known only by its name; two calls with one name give
	/// two textures.
	/// </summary>
	static Texture2D Tex( string name ) => new Texture2D( 64, 64 ) { name = name };

	static GUIStyle Style( string background )
	{
		var style = new GUIStyle();
		style.normal.background = Tex( background );
		return style;
	}

	/// <summary>
	/// Trigger is true only for the boundaries and the question block; every other box is solid.
	/// </summary>
	static void Box( GameObject g, Vector3 center, Vector3 size, bool trigger )
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}

	static void Sound( GameObject g, string clip, bool playOnAwake )
	{
		AudioSource audio = g.AddComponent<AudioSource>();
		audio.clip = new AudioClip { name = clip };
		audio.playOnAwake = playOnAwake;
	}

	/// <summary>
	/// Every bubble gets the same 260 by 130 speech and bubble rects with its text inset 30, 20;
	/// only the text, anchor mode and offset differ.
	/// </summary>
	static TalkBubble Bubble( GameObject g, string text, bool useWorldPos, float x, float y )
	{
		TalkBubble bubble = g.AddComponent<TalkBubble>();
		bubble.Text = text;
		bubble.UseWorldPos = useWorldPos;
		bubble.X = x;
		bubble.Y = y;
		bubble.SpeechRect = new Rect( 0f, 0f, 260f, 130f );
		bubble.BubbleRect = bubble.SpeechRect;
		bubble.TextRect = new Rect( 30f, 20f, 200f, 80f );
		return bubble;
	}

	static void Boundary( string name, float x, float z, float width, float depth )
	{
		// The box stands on the object's base, y 0 to 2, with width along x and depth along z.
		GameObject g = Obj( "Boundary " + name, x, 0f, z );
		Box( g, new Vector3( 0f, 1f, 0f ), new Vector3( width, 2f, depth ), true );
		g.AddComponent<Boundary>();
	}

	static SpawnManager Spawner( GameObject g, GameObject prefab, int maxCount, float minInterval )
	{
		SpawnManager spawner = g.AddComponent<SpawnManager>();
		spawner.GameObjectToSpawn = prefab;
		spawner.MaxSpawnCount = maxCount;
		spawner.MinSpawnInterval = minInterval;
		// Both spawners share a maximum interval of 15 s; only the minimum differs, 8 for wolves
		// and 4 for pickups.
		spawner.MaxSpawnInterval = 15f;
		return spawner;
	}

	/// <summary>
	/// A particle effect with its sound (none where clip is null), removed by time where timed.
	/// </summary>
	static GameObject Effect( string name, string clip, bool timed )
	{
		// A null clip, as for the barrel and the muzzle flash, leaves the effect without an
		// AudioSource.
		GameObject g = Prefab( Obj( name, 0f, 0f, 0f ) );
		g.AddComponent<ParticleSystem>();
		if( clip != null )
		{
			Sound( g, clip, false );
		}
		if( timed )
		{
			g.AddComponent<DestroyByTime>();
		}
		return g;
	}

	static T Page<T>( T page, string title ) where T : GUIPage
	{
		page.Title = title;
		page.BackRect = new Rect( 0f, 0f, 400f, 400f );
		page.TitleRect = new Rect( 50f, 20f, 300f, 60f );
		page.ButtonRect = new Rect( 100f, 120f, 200f, 50f );
		page.CloseRect = new Rect( 360f, 5f, 35f, 35f );
		page.CloseStyle = Style( "close" );
		page.BtnStyle = Style( "button" );
		// The chained assignment puts both StartingPageY and PageY at -450.
		page.StartingPageY = page.PageY = -450f;
		page.enabled = false;
		return page;
	}

	/// <summary>
	/// A menu prefab whose animator, on a child of that name or on the root, starts off.
	/// </summary>
	static GameObject Menu( string name, string child )
	{
		GameObject g = Prefab( Obj( name, 0f, 0f, 0f ) );
		( child == null ? g : Obj( child, 0f, 0f, 0f, g ) ).AddComponent<Animator>().enabled = false;
		return g;
	}

	static GameObject Player()
	{
		GameObject g = Prefab( Obj( "Player", 0f, 0f, 0f ) );
		g.tag = "Player";
		// The body box runs from y 0 to 1.5, so the turret sits on its top and the muzzle is 1.5
		// ahead of the turret.
		Box( g, new Vector3( 0f, 0.75f, 0f ), new Vector3( 2f, 1.5f, 3f ), false );
		GameObject turret = Obj( "turret", 0f, 1.5f, 0f, g );
		Obj( "muzzle", 0f, 0f, 1.5f, turret );
		RotateByMouse aim = turret.AddComponent<RotateByMouse>();
		// Each shell template gets its own explosion effect named after it, such as
		// ShellExplosion.
		aim.FireParticleEffect = Effect( "MuzzleFlash", null, true );
		aim.Projectile = Shell( "Shell", "explosion" );
		aim.ABombProjectile = Shell( "ABombShell", "big explosion" );
		MoveByMouse move = g.AddComponent<MoveByMouse>();
		move.Speed = 0.1f;
		move.LeftTread = Obj( "LeftTread", -0.8f, 0.3f, 0f, g ).transform;
		move.RightTread = Obj( "RightTread", 0.8f, 0.3f, 0f, g ).transform;
		// The Renderer that Treads holds is on the left tread object; Wheels holds one wheel under
		// each tread, 1 ahead of it.
		move.Treads = move.LeftTread.gameObject.AddComponent<Renderer>();
		move.Treads.material = new Material { name = "treads" };
		move.Wheels = new[] { Obj( "wheel", 0f, 0f, 1f, move.LeftTread.gameObject ).transform, Obj( "wheel", 0f, 0f, 1f, move.RightTread.gameObject ).transform };
		PowerupMeter meter = g.AddComponent<PowerupMeter>();
		meter.Bar = Tex( "powerup bar" );
		meter.EmptyBar = Tex( "powerup bar empty" );
		meter.PowerupIcon = Tex( "powerup icon" );
		return g;
	}

	static GameObject Shell( string name, string sound )
	{
		GameObject g = Prefab( Obj( name, 0f, 0f, 0f ) );
		// A 0.1-radius trigger sphere, and an untimed explosion effect that carries the given
		// sound.
		g.tag = "Bullet";
		SphereCollider sphere = g.AddComponent<SphereCollider>();
		sphere.radius = 0.1f;
		sphere.isTrigger = true;
		g.AddComponent<CollisionTrigger>().OnDestroyEffect = Effect( name + "Explosion", sound, false );
		return g;
	}

	/// <summary>
	/// The fence's mesh spans the wolves' way to the FenceTrigger.
	/// </summary>
	static GameObject Fence()
	{
		GameObject g = Prefab( Obj( "Fence", 0f, 0f, 0f ) );
		GameObject fence = Obj( "fence", 0f, 0f, 0f, g );
		// The mesh bounds and the box match: 24 wide, 0.5 high from y 0 and 1 deep.
		fence.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "fence", bounds = new Bounds( new Vector3( 0f, 0.25f, 0f ), new Vector3( 24f, 0.5f, 1f ) ) };
		fence.AddComponent<Fence>();
		Box( fence, new Vector3( 0f, 0.25f, 0f ), new Vector3( 24f, 0.5f, 1f ), false );
		Obj( "joint1", 0f, 0f, 0f, g );
		return g;
	}

	static GameObject FarmAnimals()
	{
		GameObject g = Prefab( Obj( "FarmAnimals", 0f, 0f, 0f ) );
		Obj( "Cow", 5f, 0f, -5f, g ).AddComponent<Animator>();
		Obj( "Pig", 8f, 0f, -7f, g ).AddComponent<Animator>();
		Obj( "Sheep", 3f, 0f, -8f, g ).AddComponent<Animator>();
		return g;
	}

	static GameObject Wolf()
	{
		GameObject g = Prefab( Obj( "Wolf", 0f, 0f, 0f ) );
		g.tag = "Enemy";
		g.AddComponent<NavMeshAgent>().speed = 1.5f;
		g.AddComponent<Animator>();
		g.AddComponent<Enemy>().Health = 50f;
		SphereCollider sphere = g.AddComponent<SphereCollider>();
		sphere.center = new Vector3( 0f, 0.5f, 0f );
		sphere.isTrigger = true;
		return g;
	}

	static GameObject Pickup()
	{
		GameObject g = Prefab( Obj( "PowerupPickup", 0f, 0f, 0f ) );
		// The trigger sphere has radius 0.7 and is centred 0.7 up, so it reaches from the ground
		// to y 1.4; the boost effect sits 1.5 up.
		g.AddComponent<Boost>().EffectPosition = new Vector3( 0f, 1.5f, 0f );
		SphereCollider sphere = g.AddComponent<SphereCollider>();
		sphere.center = new Vector3( 0f, 0.7f, 0f );
		sphere.radius = 0.7f;
		sphere.isTrigger = true;
		return g;
	}
}
