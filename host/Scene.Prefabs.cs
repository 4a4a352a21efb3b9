// Part of the host, which plays Unity's part: the in-game prefabs the scene's scripts load from
// Resources (enemies, meteor, chest, bosses, bullets, explosions, items, props, banner) and the
// coin prefab, with their placeholder art, plus the iTween paths (level data held in the scenes).
using UnityEngine;

public static partial class Scene
{
	/// <summary>The coin prefab (an asset) that GameController.coinPrefab points at.</summary>
	public static CoinClass CoinPrefab;

	static void BuildPrefabs()
	{
		BuildEnemyPrefabs();
		BuildLegacyEnemyPrefabs();
		BuildBossPrefabs();
		BuildBulletPrefabs();
		BuildItemPrefabs();
		BuildOtherPrefabs();
		RegisterPaths();
	}

	// The entities of the enemy waves (EnemyDispenser): EntityClass with its health bar children.
	static void BuildEnemyPrefabs()
	{
		Entity<EnemyA1>("Assets/InGame/_Enemy/EnemyA1Prefab", "EnemyA1_Fly:8:16");
		Entity<EnemyA2>("Assets/InGame/_Enemy/EnemyA2Prefab", "EnemyA2_Fly:8:16");
		Entity<EnemyA3>("Assets/InGame/_Enemy/EnemyA3Prefab", "EnemyA3_Fly:8:16");
		Entity<EnemyB1>("Assets/InGame/_Enemy/EnemyB1Prefab", "EnemyB1_Fly:8:16");
		Entity<EnemyB2>("Assets/InGame/_Enemy/EnemyB2Prefab", "EnemyB2_Fly:8:16");
		Entity<EnemyB3>("Assets/InGame/_Enemy/EnemyB3Prefab", "EnemyB3_Fly:8:16");
		// C enemies start shooting when their appear clip completes, so it plays once.
		Entity<EnemyC1>("Assets/InGame/_Enemy/EnemyC1Prefab", "EnemyC1_Fly:12:24:once");
		Entity<EnemyC2>("Assets/InGame/_Enemy/EnemyC2Prefab", "EnemyC2_Fly:12:24:once");
		Entity<EnemyC3>("Assets/InGame/_Enemy/EnemyC3Prefab", "EnemyC3_Fly:12:24:once");
		Entity<EnemyD1>("Assets/InGame/_Enemy/EnemyD1Prefab", "EnemyD1_Fly:8:16");
		// D2, D3 and E1-E3 are empty scripts, never spawned: only the look of an enemy.
		Plain<EnemyD2>("Assets/InGame/_Enemy/EnemyD2Prefab");
		Plain<EnemyD3>("Assets/InGame/_Enemy/EnemyD3Prefab");
		Plain<EnemyE1>("Assets/InGame/_Enemy/EnemyE1Prefab");
		Plain<EnemyE2>("Assets/InGame/_Enemy/EnemyE2Prefab");
		Plain<EnemyE3>("Assets/InGame/_Enemy/EnemyE3Prefab");

		// The meteor: the root (tagged like the entities, _isMeteor) marks where it lands; the
		// "Meteor" child falls onto the "Shadow" child. The root is scaled 1.5 on enable.
		GameObject meteor = Asset("Assets/InGame/_Enemy/MeteorPrefab");
		meteor.tag = "Enemy2D";
		SceneKit.Add<MeteorObstacle>(meteor);
		Circle(meteor, 40f);
		HealthBar(meteor);
		GameObject falling = SceneKit.Child(meteor, "Meteor");
		falling.transform.localPosition = new Vector3(0f, 800f, -4f);
		Sprite(falling);
		SceneKit.Clips(falling, "Meteor:8:16", "MeteorCrash:10:20:once");
		GameObject shadow = SceneKit.Child(meteor, "Shadow");
		shadow.transform.localPosition = new Vector3(0f, 0f, -3f);
		shadow.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
		Sprite(shadow);
	}

	// The movie-clip enemies of GameController's spawner (EnemyClass) and the flying chest.
	static void BuildLegacyEnemyPrefabs()
	{
		ClipEnemy<EnemyTypeA>("Assets/InGame/EnemyTypeAPrefab", "Enemy", 40f);
		ClipEnemy<EnemyTypeB>("Assets/InGame/EnemyTypeBPrefab", "Enemy", 40f);
		ClipEnemy<EnemyTypeC>("Assets/InGame/EnemyTypeCPrefab", "Enemy", 40f);
		ClipEnemy<EnemyTypeD>("Assets/InGame/EnemyTypeDPrefab", "Enemy", 40f);
		ClipEnemy<EnemyTypeE>("Assets/InGame/EnemyTypeEPrefab", "Enemy", 40f);
		ClipEnemy<FlyingChest>("Assets/InGame/ChestPrefab", "Chest", 50f);

		// The falling giant: the hero checks tag "Meteor" and EnemyTypeF turns its circle on at
		// touch-down.
		GameObject giant = Asset("Assets/InGame/EnemyTypeFPrefab");
		giant.tag = "Meteor";
		SceneKit.Add<MovieClipBehaviour>(giant);
		SceneKit.Add<MeshRenderer>(giant);
		Circle(giant, 60f);
		SceneKit.Add<EnemyTypeF>(giant);
	}

	// The three cyclops bosses: a big circle, tag "Boss", a movie clip with the children the
	// states ask for ("wings", "idle" holding "idle" and "attack").
	static void BuildBossPrefabs()
	{
		Boss<BossFlyingCyclop>("Assets/InGame/Boss/Boss1Prefab");
		Boss<BossGiantCyclop>("Assets/InGame/Boss/Boss2Prefab");
		Boss<BossMetalFlyingCyclop>("Assets/InGame/Boss/Boss3Prefab");
	}

	static void BuildBulletPrefabs()
	{
		// The hero's shot: sprite, trail and a small circle.
		GameObject bullet = Asset("Assets/InGame/Bullet/BulletPrefab2DTK");
		Sprite(bullet);
		SceneKit.Add<TrailRenderer>(bullet);
		Circle(bullet, 10f);
		SceneKit.Add<Bullet>(bullet);

		// The pegacorn beam segment: pierces, scaled wide by the pegacorn level.
		GameObject rainbow = Asset("Assets/InGame/Bullet/RainbowBulletPrefab");
		Sprite(rainbow);
		Box(rainbow, 40f, 60f);
		SceneKit.Add<RainbowBullet>(rainbow);

		// The enemies' shot (scaled about 0.7 when spawned).
		GameObject enemyBullet = Asset("Assets/InGame/Bullet/EnemyBullet2DTKPrefab");
		Sprite(enemyBullet);
		Circle(enemyBullet, 12f);
		SceneKit.Add<EnemyBullet2D>(enemyBullet);

		// Hit sparks and explosions end when their clip has played once.
		GameObject hit = Asset("Assets/InGame/Bullet/BulletExplotionPrefab");
		Sprite(hit);
		SceneKit.Clips(hit, "BulletHit:6:30:once", "BulletHit2:6:30:once");
		SceneKit.Add<BulletExplotion>(hit);

		GameObject explosion = Asset("Assets/InGame/Bullet/ExplotionPrefab");
		SceneKit.Add<MovieClipBehaviour>(explosion);
		SceneKit.Add<MeshRenderer>(explosion);
		SceneKit.Add<ExplotionClass>(explosion);

		GameObject enemyExplosion = Asset("Assets/InGame/_Enemy/EnemyExplotionPrefab");
		Sprite(enemyExplosion);
		SceneKit.Clips(enemyExplosion, "Explotion:10:20:once");
		SceneKit.Add<EnemyExplotion>(enemyExplosion);

		GameObject bossExplosion = Asset("Assets/InGame/_Enemy/BossExplotionPrefab");
		Sprite(bossExplosion);
		SceneKit.Clips(bossExplosion, "BossExplotion:16:16:once");
		SceneKit.Add<BossExplotion>(bossExplosion);
	}

	// Pick-ups: the hero's coin collider (tag HeroCoinCollider) collects them.
	static void BuildItemPrefabs()
	{
		GameObject getItem = Asset("Assets/InGame/_Items/GetItemPrefab");
		Sprite(getItem);
		SceneKit.Clips(getItem, "GetItem:8:24:once");
		SceneKit.Add<GetItem>(getItem);

		Item<GooItemClass>("Assets/InGame/_Items/GooItemPrefab");
		Item<PowerUpClass>("Assets/InGame/_Items/PowerUpPrefab");
		Item<ShieldPwClass>("Assets/InGame/_Items/ShieldPrefab");
		Item<MagnetPwClass>("Assets/InGame/_Items/MagnetPrefab");

		// The coin is an Inspector reference of GameController in Unity, not loaded by path; it
		// is registered anyway so that it is an asset, not a scene object.
		GameObject coin = Asset("Assets/InGame/_Items/CoinPrefab");
		Sprite(coin);
		SceneKit.Clips(coin, "Coin:8:16", "Coin2x:8:16");
		Circle(coin, 20f);
		CoinPrefab = SceneKit.Add<CoinClass>(coin);
	}

	static void BuildOtherPrefabs()
	{
		// Road and side props that scroll with the background.
		GameObject props = Asset("Assets/InGame/Background/PropsPrefab");
		Sprite(props);
		SceneKit.Add<ProbClass>(props);

		// The achievement / mission banner (sprite 28 or 37) with its two texts.
		GameObject banner = Asset("Assets/InGame/AchievementNotificationPrefab");
		Sprite(banner);
		AchievementNotification notification = SceneKit.Add<AchievementNotification>(banner);
		notification._txtTitle = Text(banner, "txtTitle", new Vector3(0f, 15f, -1f));
		notification._txtDetail = Text(banner, "txtDetail", new Vector3(0f, -15f, -1f));
	}

	/// <summary>
	/// Every path name the scripts ask iTweenPath for, in world space. Movers start where the
	/// scripts put them (enemies above or beside the screen) and iTween runs from there through
	/// the points; enemy paths end off screen, where OnPathComplete recycles them.
	/// </summary>
	static void RegisterPaths()
	{
		// A1 / D1: from (∓500, 328) across and down (12 s); from (0, 450) a dive (5 s).
		Path("pathEnemyA1-a", -6f, -200, 300, 100, 220, 220, 60, 60, -120, -160, -300, -260, -700);
		Mirror("pathEnemyA1-b", "pathEnemyA1-a");
		Path("pathEnemyA1-c", -6f, 0, 280, -100, 120, 100, -60, -40, -260, 0, -700);
		Mirror("pathEnemyA1-d", "pathEnemyA1-c");
		Path("pathEnemyD1-a", -6f, -220, 260, 0, 320, 220, 200, 120, -20, -120, -200, -220, -700);
		Mirror("pathEnemyD1-b", "pathEnemyD1-a");
		Path("pathEnemyD1-c", -6f, 0, 300, 120, 150, -120, 0, 120, -150, 0, -700);
		Mirror("pathEnemyD1-d", "pathEnemyD1-c");

		// A2 (and A3 moves 2-3): from (∓350, 800) down into the screen, weaving (20 s / 15 s).
		Path("pathEnemyA2-a", -6f, -250, 400, -150, 260, 150, 260, 200, 100, -200, 0, -150, -300, 0, -700);
		Mirror("pathEnemyA2-b", "pathEnemyA2-a");
		Path("pathEnemyA2-c", -6f, -200, 350, 0, 300, 200, 200, 0, 100, -200, -100, -300, -700);
		Mirror("pathEnemyA2-d", "pathEnemyA2-c");

		// A3: from (∓550, 260) along the top, then back out the same side (12 s).
		Path("pathEnemyA3-a", -6f, -250, 260, 0, 300, 250, 200, 200, 0, -100, -100, -550, -200);
		Mirror("pathEnemyA3-b", "pathEnemyA3-a");

		// B1 (and D2/D3/E1-E3, the legacy circle mover): from (∓600, 150) across (10 s); from
		// (∓600, 30) across with a dip (15 s).
		Path("pathEnemyB1-a", -6f, -200, 200, 0, 250, 200, 200, 600, 100);
		Mirror("pathEnemyB1-b", "pathEnemyB1-a");
		Path("pathEnemyB1-c", -6f, -200, 50, 100, 150, 250, 0, 0, -150, -250, -50, -600, 0);
		Mirror("pathEnemyB1-d", "pathEnemyB1-c");

		// B2: same entries, a loop in the middle of the screen.
		Path("pathEnemyB2-a", -6f, -250, 150, 0, 250, 150, 150, 0, 50, -150, 150, 600, 200);
		Mirror("pathEnemyB2-b", "pathEnemyB2-a");
		Path("pathEnemyB2-c", -6f, -250, 30, -100, 200, 100, 200, 200, 0, 0, -200, 600, -100);
		Mirror("pathEnemyB2-d", "pathEnemyB2-c");

		// B3: from (∓600, 350) along the top and down the far side (12 s / 15 s).
		Path("pathEnemyB3-a", -6f, -200, 350, 0, 300, 200, 350, 250, 100, 0, -100, -600, -150);
		Mirror("pathEnemyB3-b", "pathEnemyB3-a");
		Path("pathEnemyB3-c", -6f, -250, 300, -100, 150, 100, 300, 250, 150, 100, -50, 600, -200);
		Mirror("pathEnemyB3-d", "pathEnemyB3-c");

		// The flying chest: from (∓500, 328) weaving across the top half and out the far side.
		Path("pathFlyingChestLeft", -6f, -200, 300, 0, 220, 200, 300, 0, 360, -200, 200, 0, 150, 250, 250, 600, 300);
		Mirror("pathFlyingChestRight", "pathFlyingChestLeft");

		// Bosses come down from (0, 800) and then roam the top of the screen, ending near
		// (0, 250) so that the next pattern starts where this one ended.
		Path("Boss1Entry", -5f, 0, 600, 0, 400, 0, 250);
		Path("Boss2Entry", -5f, 0, 600, 0, 400, 0, 220);
		Path("Boss1Movement1", -5f, -150, 250, 150, 250, 0, 250);
		Path("Boss1Movement2", -5f, -180, 150, 0, 300, 180, 150, 0, 250);
		Path("Boss1Movement3", -5f, 150, 200, -150, 300, -150, 150, 150, 300, 0, 250);
		Path("Boss2Movement1", -5f, -150, 220, 150, 220, 150, 120, -150, 120, 0, 220);
		Path("Boss2Movement2", -5f, 120, 150, -120, 150, 0, 220);
		Path("Boss3Movement1", -5f, -170, 280, 170, 180, 170, 280, -170, 180, 0, 250);
		Path("Boss3Movement2", -5f, 200, 250, 0, 120, -200, 250, 0, 250);

		// testTweenPath's demo loop: a circle on the left.
		Vector3[] circle = new Vector3[9];
		for (int i = 0; i < circle.Length; i++) {
			float angle = i * Mathf.PI * 2f / 8f;
			circle[i] = new Vector3(-150f + 100f * Mathf.Cos(angle), 100f + 100f * Mathf.Sin(angle), -6f);
		}
		iTweenPath.Register("pathCirlceLeft", circle);
	}

	/// <summary>A prefab root, registered as an asset before anything is added to it.</summary>
	static GameObject Asset(string path)
	{
		GameObject root = SceneKit.Make(path.Substring(path.LastIndexOf('/') + 1));
		return SceneKit.Prefab(path, root);
	}

	/// <summary>A tk2d sprite with the mesh renderer that draws it.</summary>
	static tk2dSprite Sprite(GameObject go)
	{
		SceneKit.Add<MeshRenderer>(go);
		return SceneKit.Add<tk2dSprite>(go);
	}

	static CircleCollider2D Circle(GameObject go, float radius)
	{
		CircleCollider2D circle = SceneKit.Add<CircleCollider2D>(go);
		circle.radius = radius;
		circle.isTrigger = true;
		return circle;
	}

	static BoxCollider2D Box(GameObject go, float width, float height)
	{
		BoxCollider2D box = SceneKit.Add<BoxCollider2D>(go);
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		return box;
	}

	static tk2dTextMesh Text(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = SceneKit.Child(parent, name);
		go.transform.localPosition = localPosition;
		SceneKit.Add<MeshRenderer>(go);
		return SceneKit.Add<tk2dTextMesh>(go);
	}

	/// <summary>The bar above an entity: HealthBarPrefab with its gauge (scaled by health).</summary>
	static void HealthBar(GameObject root)
	{
		GameObject bar = SceneKit.Child(root, "HealthBarPrefab");
		bar.transform.localPosition = new Vector3(0f, 55f, -1f);
		Sprite(bar);
		GameObject gauge = SceneKit.Child(bar, "HealthBarGauge");
		gauge.transform.localPosition = new Vector3(0f, 0f, -0.1f);
		Sprite(gauge);
	}

	/// <summary>
	/// A wave enemy: tag Enemy2D, sprite, animator with its clip, circle, health bar; the script
	/// goes last, once everything its Awake looks for is there (its FSM states are filled by Add).
	/// </summary>
	static T Entity<T>(string path, string clip) where T : EntityClass
	{
		GameObject root = Asset(path);
		root.tag = "Enemy2D";
		Sprite(root);
		SceneKit.Clips(root, clip);
		Circle(root, 40f);
		HealthBar(root);
		return SceneKit.Add<T>(root);
	}

	static T Plain<T>(string path) where T : MonoBehaviour
	{
		GameObject root = Asset(path);
		Sprite(root);
		return SceneKit.Add<T>(root);
	}

	/// <summary>An EnemyClass: its art is a movie clip (children made on first ask).</summary>
	static T ClipEnemy<T>(string path, string tag, float radius) where T : EnemyClass
	{
		GameObject root = Asset(path);
		root.tag = tag;
		SceneKit.Add<MovieClipBehaviour>(root);
		SceneKit.Add<MeshRenderer>(root);
		Circle(root, radius);
		return SceneKit.Add<T>(root);
	}

	static T Boss<T>(string path) where T : BossClass
	{
		GameObject root = Asset(path);
		root.tag = "Boss";
		MovieClipBehaviour clip = SceneKit.Add<MovieClipBehaviour>(root);
		// The giant swings when its attack clip passes frame 16 and jumps on to 17, so the clip
		// must loop back for the next swing: a short timeline instead of the long blank one.
		pumpkin.display.MovieClip body = clip.movieClip.getChildByName<pumpkin.display.MovieClip>("idle");
		body.getChildByName<pumpkin.display.MovieClip>("idle").totalFrames = 30;
		body.getChildByName<pumpkin.display.MovieClip>("attack").totalFrames = 40;
		clip.movieClip.getChildByName<pumpkin.display.MovieClip>("wings").totalFrames = 20;
		SceneKit.Add<MeshRenderer>(root);
		Circle(root, 120f);
		return SceneKit.Add<T>(root);
	}

	static T Item<T>(string path) where T : ItemClass
	{
		GameObject root = Asset(path);
		Sprite(root);
		Circle(root, 25f);
		return SceneKit.Add<T>(root);
	}

	/// <summary>Registers a path of (x, y) pairs at depth z.</summary>
	static void Path(string name, float z, params float[] xy)
	{
		Vector3[] points = new Vector3[xy.Length / 2];
		for (int i = 0; i < points.Length; i++)
			points[i] = new Vector3(xy[2 * i], xy[2 * i + 1], z);
		iTweenPath.Register(name, points);
	}

	/// <summary>Registers the left-right mirror of a registered path (for the other side).</summary>
	static void Mirror(string name, string of)
	{
		Vector3[] points = iTweenPath.GetPath(of);
		for (int i = 0; i < points.Length; i++)
			points[i].x = -points[i].x;
		iTweenPath.Register(name, points);
	}
}
