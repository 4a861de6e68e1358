// Does the Unity player's part: builds the two scenes the scripts expect (what the scene files
// would hold; art is blank), runs the frames and feeds typed input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Prefab templates kept by Gameplay so other code, such as the tests, can copy them with
	/// Instantiate; each build of the Gameplay scene replaces them.
	/// </summary>
	public static GameObject rock, wall, tomato, magnet, shield;

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		// A null parent leaves the object at the root. Setting a parent keeps world position, so a
		// new child stays at the world origin.
		if (parent) g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>
	/// With a name, this makes a child of g with that name and puts the component there; without
	/// one, it adds the component to g itself.
	/// </summary>
	static T Add<T>(GameObject g, string name = null) where T : Component => (name == null ? g : Make(name, g)).AddComponent<T>();

	/// <summary>
	/// size is the side of a cube centred on the object. Two boxes meet when their centres are
	/// closer than half the summed sizes on every axis, e.g. an 0.8 obstacle and the horse's 1.0
	/// body meet at under 0.9 apart.
	/// </summary>
	static Collider Trigger(GameObject g, float size)
	{
		Collider c = g.AddComponent<Collider>();
		c.isTrigger = true;
		c.size = Vector3.one * size;
		return c;
	}

	/// <summary>
	/// isPrefab makes a root count as inactive, so the template and its children get no Start,
	/// Update or triggers, and Find skips them. Instantiate does not copy the flag, so copies are
	/// live.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject g = Make(name, null, tag);
		g.isPrefab = true;
		return g;
	}

	static Button Button(GameObject canvas, string name, Action onClick)
	{
		Button b = Add<Button>(canvas, name);
		b.onClick = onClick;
		b.gameObject.AddComponent<ButtonSoundEffect>().pressedSound = new AudioClip("ButtonSound");
		return b;
	}

	static GameObject Canvas()
	{
		GameObject canvas = Make("Canvas");
		canvas.AddComponent<AudioSource>();
		Make("EventSystem").AddComponent<EventSystem>();
		Add<Camera>(Make("CameraRig"), "Main Camera");
		return canvas;
	}

	static void Scores(GameObject parent)
	{
		Add<Text>(parent, "BestScore").gameObject.AddComponent<BestScoreText>();
		Add<Text>(parent, "YasaiPoint").gameObject.AddComponent<YasaiPointScript>();
	}

	static void MainMenu()
	{
		Make("TitleSpiritHorse").AddComponent<TitleSpiritHorseScript>();
		FadeStartDelay fade = Make("Fade").AddComponent<FadeStartDelay>();
		fade.delayTime = 1;
		Add<Animator>(fade.gameObject, "FadeImage");
		GameObject canvas = Canvas();
		Scores(canvas);
		SceneLoader loader = Make("SceneLoader").AddComponent<SceneLoader>();
		Button(canvas, "Start", () => loader.LoadScene("Gameplay"));
		// The Button is made with no handler and then pointed at the script's method, because the
		// script can only be added once the Button's object exists.
		OpenShopCanvas shop = Button(canvas, "Shop", null).gameObject.AddComponent<OpenShopCanvas>();
		shop.GetComponent<Button>().onClick = shop.Open;
		DeleteAllSaveData delete = Button(canvas, "DeleteData", null).gameObject.AddComponent<DeleteAllSaveData>();
		delete.GetComponent<Button>().onClick = delete.DeleteAllDate;
		ShopCanvasScript shopCanvas = Make("Shop Canvas").AddComponent<ShopCanvasScript>();
		shopCanvas.shopPanel = Make("ShopPanel", shopCanvas.gameObject);
	}

	static GameObject Obstacle(string name, bool breakable, GameObject parent = null)
	{
		// With a parent the obstacle is an ordinary child inside that prefab; without one it is
		// its own template.
		GameObject g = parent ? Make(name, parent, "Obstacle") : Prefab(name, "Obstacle");
		Trigger(g, 0.8f);
		CommonObstacle o = g.AddComponent<CommonObstacle>();
		o.breakable = breakable;
		o.body = Make("Body", g);
		o.breakParticle = Add<ParticleSystem>(g, "BreakParticle");
		return g;
	}

	static GameObject Item(string name, int itemNum)
	{
		GameObject g = Prefab(name, "Item");
		Trigger(g, 0.6f);
		ItemScript item = g.AddComponent<ItemScript>();
		item.itemNum = itemNum;
		item.itemValue = 1;
		return g;
	}

	static void Gameplay()
	{
		rock = Obstacle("Rock", true);
		wall = Obstacle("Wall", false);
		GameObject thornPost = Prefab("ThornPost");
		Obstacle("Thorn", false, thornPost).AddComponent<RotateThorn>();
		tomato = Item("Tomato", 0);
		magnet = Item("Magnet", 1);
		shield = Item("Shield", 2);

		GameObject plain = Prefab("PlainPart");
		plain.AddComponent<NormalStageParts>().skillItems = new[] { magnet, shield };
		plain.AddComponent<SetObstacle>().obstacle = rock;
		StageBackgroundScript props = plain.AddComponent<StageBackgroundScript>();
		props.backgroundPartPrefab = new[] { Prefab("Tree") };
		props.maxNumberOfParts = 4;
		GameObject thornPart = Prefab("ThornPart");
		thornPart.AddComponent<SetObstacle>().obstacle = thornPost;
		GameObject rowPart = Prefab("RowPart");
		rowPart.AddComponent<AlignedItemStage>().tomato = tomato;
		GameObject ledgePart = Prefab("LedgePart");
		ledgePart.AddComponent<LedgeStageParts>().tomato = tomato;
		GameObject twoPart = Prefab("TwoObstaclePart");
		twoPart.AddComponent<Set2Obstacles>().obstacle = wall;

		GameController controller = Make("GameController").AddComponent<GameController>();
		controller.stagePartPrefabs = new[] { plain, thornPart, rowPart, ledgePart, twoPart };

		GameObject canvas = Canvas();
		// The script sits on the SpiritHorse child of Player. h.transform.parent below is Player,
		// so MagnetSkill and CollisionParticle become siblings of the horse rather than its
		// children.
		SpiritHorseController horse = Add<SpiritHorseController>(Make("Player"), "SpiritHorse");
		GameObject h = horse.gameObject;
		horse.gameController = controller;
		horse.dashSound = new AudioClip("DashSound");
		horse.jumpSound = new AudioClip("JumpSound");
		horse.hitSound = new AudioClip("HitSound");
		horse.getItem = new AudioClip("GetItemSound");
		horse.hpImage = Add<Image>(canvas, "Hp");
		horse.flashImage = Add<Image>(canvas, "Flash");
		horse.hpWarningScript = Add<HpWarningScript>(canvas, "HpWarning");
		horse.hpWarningScript.gameObject.AddComponent<Image>();
		horse.hpWarningScript.gameObject.AddComponent<RectTransform>();
		// The Rigidbody lets the Body child's trigger count: a collider finds its body through its
		// parents, and a pair only reports if one side has one.
		h.AddComponent<Rigidbody>();
		h.AddComponent<Animator>();
		h.AddComponent<AudioSource>();
		GameObject body = Make("Body", h);
		body.AddComponent<MeshRenderer>();
		Trigger(body, 1);
		Add<ParticleSystem>(body, "DashParticle");
		Add<ParticleSystem>(body, "ShieldParticle");
		MagnetSkillScript magnetSkill = Add<MagnetSkillScript>(h.transform.parent.gameObject, "MagnetSkill");
		magnetSkill.player = h.transform;
		// It starts inactive, so it only runs after something activates it.
		magnetSkill.gameObject.SetActive(false);
		Add<ParticleSystem>(h.transform.parent.gameObject, "CollisionParticle");

		GameObject result = controller.resultPanel = Make("ResultPanel", canvas);
		Scores(result);
		SceneLoader loader = Make("SceneLoader").AddComponent<SceneLoader>();
		Button(result, "Title", () => loader.LoadScene("MainMenu"));
		// The panel is hidden only after its children are built. Load's OnEnable pass skips it,
		// and SetActive(true) in GameOver sends OnEnable to its scripts at that point.
		result.SetActive(false);
	}

	public static void Register()
	{
		// Engine.Load destroys objects that are not kept, runs one of these builders, then calls
		// OnEnable on the new roots' scripts.
		Engine.scenes["MainMenu"] = MainMenu;
		Engine.scenes["Gameplay"] = Gameplay;
	}

	static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait":
				// Seconds become steps at 60 per second, truncated: "wait 0.5" gives 30 steps and
				// "wait 0.01" gives none.
				for (int i = (int)(float.Parse(w[1]) * 60); i > 0; i--) Engine.Step(1 / 60f);
				break;
			case "press":
			case "release":
				// Pressing a button that is not already held also marks it down until the end of
				// the next step.
				Input.SetButton(w[1], w[0] == "press");
				break;
			case "axis":
				Input.SetAxis(w[1], float.Parse(w[2]));
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
				// Moving the pointer takes it off any UI object until the next click sets one.
				EventSystem.pointerOver = null;
				break;
			case "click":
				EventSystem.PointerUp(GameObject.Find(w[1]) ?? throw new Exception("no active object " + w[1]));
				break;
			case "look":
				foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
					Console.WriteLine(Path(g.transform) + " " + g.transform.position + (g.GetComponent<Text>() ? " text " + g.GetComponent<Text>().text : "") + (g.GetComponent<Image>() ? " fill " + g.GetComponent<Image>().fillAmount : ""));
				break;
			default:
				throw new Exception("unknown command");
		}
	}

	public static void Main(string[] args)
	{
		// An optional seed makes the random order of parts repeat from run to run.
		if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
		Register();
		Engine.Load("MainMenu");
		for (string line; (line = Console.ReadLine()) != null;)
		{
			// Blank lines are skipped. An error in one command is printed, and the loop goes on
			// reading.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + line + ": " + e.Message);
			}
		}
	}
}
