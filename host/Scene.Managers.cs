// Part of the host, which plays Unity's part: the scene's manager objects (achievements, missions,
// player data, background, distance, bullets with the hero, enemies, game controller, TT login),
// built in the Awake order the scripts assume, and the Inspector fields that point at them.
using UnityEngine;

public static partial class Scene
{
	/// <summary>The hero object, at BulletManager's UICamera/Container/hero.</summary>
	public static GameObject Hero;

	// Screen: x -320..320, y about -480..480; the hero moves in x -220..220, y -430..300.
	const float HeroRadius = 30f;
	const float CoinRadius = 60f;
	const float FairyRadius = 20f;
	const float FairyOffsetX = 67f;
	const float FairyOffsetY = -30f;
	const float BackgroundTile = 1280f;
	// The hero's Flash clip: run 1-14 (back to 1 at 64), fly 33-45, transform back 46, death 81-110.
	const int HeroClipFrames = 110;

	static GameObject _gameControllerObject;
	static GameObject _background;
	static GameObject _bullets;

	/// <summary>
	/// The managers, in the Awake order the scripts assume (the engine wakes and starts behaviours in
	/// the order they were added): AchievementManager and MissionManager before PlayerInfo (its first
	/// launch resets them); PlayerInfo before ShopData, the hero and the bullets; BackgroundManager
	/// before DistanceManager; the hero (under BulletManager) before EnemyDispenser. The GameController
	/// object is made here; its component is added in WireManagers, after the UI screens.
	/// </summary>
	static void BuildManagers()
	{
		SceneKit.Add<AchievementManager>(SceneKit.Make("AchievementManager"));
		SceneKit.Add<MissionManager>(SceneKit.Make("MissionManager"));
		SceneKit.Add<PlayerInfo>(SceneKit.Make("PlayerInfo"));
		SceneKit.Add<ShopData>(SceneKit.Make("ShopData"));
		SceneKit.Add<TTUIManager>(SceneKit.Make("TTUIManager"));
		SceneKit.Add<TTManager>(SceneKit.Make("TTManager"));

		_background = BuildBackgroundManager();
		SceneKit.Add<DistanceManager>(SceneKit.Make("DistanceManager"));
		_bullets = BuildBulletManager();
		SceneKit.Add<EnemyDispenser>(SceneKit.Make("EnemyDispenser"));
		_gameControllerObject = SceneKit.Make("GameController");
	}

	/// <summary>
	/// GameController goes last: its Start raises Intro, which UIIntro ignores until its own Start has
	/// run, and its state handler (which raises EndGame from inside SaveEndGame) must come after the
	/// screens' handlers. Its Inspector fields point at the objects above, the coin prefab and the
	/// intro screen.
	/// </summary>
	static void WireManagers()
	{
		GameController controller = SceneKit.Add<GameController>(_gameControllerObject);
		Transform background = _background.transform;
		Transform camera = _bullets.transform.FindChild("UICamera");
		controller.hero = Hero.transform;
		controller._transitionCloud = background.FindChild("UICamera/Container/transitionCloud").gameObject;
		controller.cloudBackground1 = background.FindChild("UICamera/Container/cloudBackground1");
		controller.cloudBackground2 = background.FindChild("UICamera/Container/cloudBackground2");
		controller.cloudBackground3 = background.FindChild("UICamera/Container/cloudBackground3");
		controller.inGameCamera = camera.GetComponent<tk2dCamera>();
		controller.inGameCameraCamera = camera.GetComponent<Camera>();
		controller.inGameContainer = camera.FindChild("Container").gameObject;
		controller.bgtexture = _background.GetComponent<BackgroundManager>().bgtexture;
		controller.coinPrefab = CoinPrefab;
		controller._UIIntro = UIIntroRoot;
	}

	/// <summary>
	/// BackgroundManager: three tiles 1280 apart with a BaseBackground each, the stage cloud parked
	/// above the screen, the night overlay and the pegacorn clouds (GameController's).
	/// </summary>
	static GameObject BuildBackgroundManager()
	{
		GameObject root = SceneKit.Make("BackgroundManager");
		GameObject container = SceneKit.Child(root, "UICamera/Container");
		for (int i = 1; i <= 3; i++) {
			GameObject quad = SceneKit.Make("BackgroundQuad" + i, container);
			quad.transform.localPosition = new Vector3(0, (i - 1) * BackgroundTile, 50);
			GameObject baseBackground = SceneKit.Make("BaseBackground", quad);
			MeshRenderer renderer = SceneKit.Add<MeshRenderer>(baseBackground);
			renderer.material = new Material();
			SceneKit.Add<BackgroundQuad>(quad);
		}
		GameObject cloud = SceneKit.Make("transitionCloud", container);
		cloud.transform.localPosition = new Vector3(0, 3180, -20);
		SceneKit.Add<MeshRenderer>(cloud).enabled = false;

		GameObject night = SceneKit.Make("nightShadow", container);
		night.transform.localPosition = new Vector3(0, 0, -30);
		SceneKit.Add<MeshRenderer>(night);
		night.SetActive(false);

		for (int i = 1; i <= 3; i++) {
			GameObject clouds = SceneKit.Make("cloudBackground" + i, container);
			clouds.transform.localPosition = new Vector3(0, (i - 1) * BackgroundTile, 40);
			SceneKit.Add<MeshRenderer>(clouds);
		}

		BackgroundManager manager = SceneKit.Add<BackgroundManager>(root);
		manager._nightShadow = night;
		manager.bgtexture = new Texture[6];
		for (int i = 0; i < manager.bgtexture.Length; i++)
			manager.bgtexture[i] = new Texture { name = "Stage" + (i + 1), width = 640, height = 1280 };
		return root;
	}

	/// <summary>BulletManager with the in-game camera and the hero at UICamera/Container/hero.</summary>
	static GameObject BuildBulletManager()
	{
		GameObject root = SceneKit.Make("BulletManager");
		GameObject camera = SceneKit.Child(root, "UICamera");
		SceneKit.Add<Camera>(camera);
		SceneKit.Add<tk2dCamera>(camera);
		GameObject container = SceneKit.Make("Container", camera);
		Hero = BuildHero(container);
		SceneKit.Add<BulletManager>(root);
		return root;
	}

	/// <summary>
	/// The hero: body trigger (tag Hero), the fairies, the three costumes (uniSWF clips), shield,
	/// pegacorn beam, sparkle and the coin trigger (tag HeroCoinCollider) that follows the hero.
	/// </summary>
	static GameObject BuildHero(GameObject container)
	{
		GameObject hero = SceneKit.Make("hero", container);
		hero.tag = "Hero";
		hero.transform.localPosition = new Vector3(0, -800, 0);

		BuildFairy(hero, "FairiesPrefabLeft", 0, -FairyOffsetX);
		BuildFairy(hero, "FairiesPrefabRight", 1, FairyOffsetX);
		foreach (string costume in new[] { "Pegacorn", "PegacornArmorMode", "DaisyCoat" }) {
			GameObject go = SceneKit.Make(costume, hero);
			SceneKit.Add<MeshRenderer>(go);
			SceneKit.Add<MovieClipBehaviour>(go).movieClip.totalFrames = HeroClipFrames;
		}

		GameObject shield = SceneKit.Make("Shield", hero);
		SceneKit.Add<MeshRenderer>(shield).enabled = false;
		SceneKit.Add<ShieldClass>(shield);

		// The beam rises from the hero: a trigger 100 wide and 1000 tall, its centre 500 above.
		GameObject beam = SceneKit.Make("PegaBeam", hero);
		beam.transform.localPosition = new Vector3(0, 500, 0);
		SceneKit.Add<MeshRenderer>(beam).enabled = false;
		SceneKit.Add<MovieClipBehaviour>(beam);
		BoxCollider2D beamBox = SceneKit.Add<BoxCollider2D>(beam);
		beamBox.size = new Vector2(100, 1000);
		beamBox.isTrigger = true;
		SceneKit.Add<PegaBeam>(beam);

		GameObject sparkle = SceneKit.Make("Sparkle", hero);
		sparkle.transform.localPosition = new Vector3(0, 40, 0);
		SceneKit.Add<MeshRenderer>(sparkle);
		SceneKit.Add<MovieClipBehaviour>(sparkle);
		SceneKit.Add<SparkleClass>(sparkle);

		CircleCollider2D body = SceneKit.Add<CircleCollider2D>(hero);
		body.radius = HeroRadius;
		body.isTrigger = true;

		GameObject coins = SceneKit.Make("CoinCollider", hero);
		coins.tag = "HeroCoinCollider";
		CircleCollider2D coinCollider = SceneKit.Add<CircleCollider2D>(coins);
		coinCollider.radius = CoinRadius;
		coinCollider.isTrigger = true;
		SceneKit.Add<CoinColliderClass>(coins)._hero = hero;

		heroClass heroScript = SceneKit.Add<heroClass>(hero);
		heroScript._coinCollider = coinCollider;
		return hero;
	}

	static void BuildFairy(GameObject hero, string name, int position, float x)
	{
		GameObject fairy = SceneKit.Make(name, hero);
		fairy.tag = "Fairy";
		fairy.transform.localPosition = new Vector3(x, FairyOffsetY, 0);
		SceneKit.Add<tk2dSprite>(fairy);
		SceneKit.Add<MeshRenderer>(fairy);
		CircleCollider2D collider = SceneKit.Add<CircleCollider2D>(fairy);
		collider.radius = FairyRadius;
		collider.isTrigger = true;
		SceneKit.Add<FairyClass>(fairy)._fairyPos = position;
	}
}
