/*
 * Builds the game's whole scene in code: the map manager with its block, actor and player prefabs,
 * a camera rig, a parallax background, and the editor UI with its buttons and field. Scene objects
 * made through Object start inactive and are gathered in _scene, and the constructor activates
 * them together only once everything is wired, then steps one frame. Prefabs are made once per
 * name by Prefab, which fills Sprite, SpriteRenderer and FX fields through Fill. Block, Actor and
 * their variants then set layers, colliders and values on top. The driver reaches the scene
 * through Prefabs, Buttons, Fields and the public references, and advances it with Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The game's scene and prefabs, built in code as the engine would load them from the scene file.
public class GameScene
{
	// tiles with trigger colliders stand on a layer of their own, in no mask: they block nothing
	public const int PlatformLayer = 8, PlayerLayer = 9, EnemyLayer = 10, TriggerLayer = 11;
	/// <summary>
	/// Each mask is the single bit of its layer: PlatformMask = 1 &lt;&lt; 8 = 256, PlayerMask =
	/// 512, EnemyMask = 1024, and masks combine with or, e.g. 256 | 512 = 768.
	/// </summary>
	public const int PlatformMask = 1 << PlatformLayer, PlayerMask = 1 << PlayerLayer, EnemyMask = 1 << EnemyLayer;

	/// <summary>
	/// Block and actor prefabs are named after their PlatformType or ActorType, so lookups such as
	/// Prefabs["Crate"] and Prefabs["Walker"] depend on those names.
	/// </summary>
	public readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Button stores by name with the indexer, so a later button with the same name replaces the
	/// earlier entry.
	/// </summary>
	public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
	/// <summary>
	/// Only LevelName is added here, in BuildUI.
	/// </summary>
	public readonly Dictionary<string, InputField> Fields = new Dictionary<string, InputField>();
	public MapManager Map;
	public Camera Camera;
	public Follower Follower;
	public ParallaxScroller Background;
	public PlaceTool PlaceTool;
	public ToolManager Tools;
	public GameObject Toolbar, Cursor;
	public Text Message;

	/// <summary>
	/// Objects created through Object, all kept inactive until the constructor activates them
	/// together.
	/// </summary>
	readonly List<GameObject> _scene = new List<GameObject>();

	public GameScene(string levelsFolder)
	{
		// The engine's objects, time and input are cleared first, so a new scene starts with none
		// of a previous one's objects.
		Engine.Reset();
		Application.persistentDataPath = levelsFolder;
		Screen.width = 960;
		Screen.height = 640;

		// The map object is made first; its BlockPrefabs order is also the order of the palette
		// buttons built in BuildUI.
		Map = Object<MapManager>("MapManager");
		Map.LevelWidth = 30;
		Map.LevelHeight = 16;
		Map.PlayerPrefab = PlayerPrefab();
		Map.BlockPrefabs = new[] {
			Block(PlatformType.Earth, typeof(SpriteSelector)),
			Block(PlatformType.Stone, typeof(WallSpriteSelector)),
			Block(PlatformType.Background, typeof(RandomSpriteSelector), true),
			Block(PlatformType.Platform, typeof(PlatformSpriteSelector), false, typeof(OneWayScript)),
			Block(PlatformType.Ladder, null, true),
			Block(PlatformType.Spikes, typeof(SpikeSpriteSelector), true, typeof(DamageOnContact)),
			Block(PlatformType.Lava, null, true, typeof(ParticleSystem), typeof(DamageOnContact), typeof(ParticleTurbulence)),
			Door(),
			Block(PlatformType.Key, null, true),
			Block(PlatformType.Hammer, null, false, typeof(HammerTile)),
			Block(PlatformType.Checkpoint, null, true, typeof(Checkpoint)),
			Block(PlatformType.Entrance, null, true, typeof(Entrance)),
			Block(PlatformType.Crate, null, false, typeof(MovableTile)),
		};
		// This lookup works because Block registered the crate prefab under
		// PlatformType.Crate.ToString().
		var crate = Prefabs["Crate"].GetComponent<MovableTile>();
		crate._Condition = MovableTile.FallCondition.OnTouch;
		// The crate is set to fall when touched by platforms or the player: 256 | 512 = 768.
		crate._Trigger = PlatformMask | PlayerMask;
		var turbulence = Prefabs["Lava"].GetComponent<ParticleTurbulence>();
		turbulence.Amplitude = 0.1f;
		turbulence.Frequency = 2;
		// Both wall guns ask for "EnemyBullet"; Prefab caches by name, so they share one prefab
		// and the second Projectile call sets the same values again.
		Map.ActorPrefabs = new[] {
			Walker(),
			Turret(ActorType.WallGunLeft, RayDirection.Left, 180, Projectile("EnemyBullet", PlayerMask, false)),
			Turret(ActorType.WallGunRight, RayDirection.Right, 0, Projectile("EnemyBullet", PlayerMask, false)),
			Turret(ActorType.SiloMSL, RayDirection.Up, 90, Projectile("Missile", PlayerMask, true)),
			Actor(ActorType.Boss, 20, typeof(Boss)),
		};

		Follower = Object<Follower>("CameraRig");
		Follower.transform.position = new Vector3(10, 6, 0);
		// The camera is a child of the rig at local z -10, so with the rig at (10, 6, 0) it sits
		// at (10, 6, -10).
		Camera = Child<Camera>(Follower.gameObject, "Main Camera", typeof(Shake), typeof(ForceAspect));
		// The tag lets Camera.main find this camera once it is running.
		Camera.tag = "MainCamera";
		Camera.transform.localPosition = new Vector3(0, 0, -10);
		Camera.GetComponent<Shake>()._Decay = 1;
		Background = Object<ParallaxScroller>("Background", typeof(SpriteRenderer));
		Background.Camera = Camera;
		Background.DisplacementFactor = 0.5f;

		BuildUI();
		// All scene objects become active in one pass, after every reference between them is set.
		foreach (GameObject go in _scene)
			go.SetActive(true);
		// the loaded scene starts (its Starts add the buttons' listeners) before it takes any input
		Run(1);
	}

	/// <summary>
	/// A count of zero or less steps no frame.
	/// </summary>
	public void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Step();
	}

	void BuildUI()
	{
		Message = Ui<Text>("MessageBox", new Vector2(480, 500), typeof(MessageBox));
		Message.tag = "MessageBox";

		Toolbar = Ui<Palette>("Toolbar", new Vector2(480, 600)).gameObject;
		((RectTransform)Toolbar.transform).sizeDelta = new Vector2(960, 80);
		Cursor = Object<Cursor>("Cursor", typeof(SpriteRenderer)).gameObject;
		PlaceTool = Object<PlaceTool>("PlaceTool");
		PlaceTool.UIPalette = Toolbar.GetComponent<Palette>();
		var editor = Object<EditorManager>("EditorManager");
		editor.Toolbar = Toolbar;
		editor.Cursor = Cursor;
		// One palette button per block and actor prefab, named after the prefab, in the order of
		// the two arrays.
		foreach (GameObject prefab in Map.BlockPrefabs.Concat(Map.ActorPrefabs))
		{
			// chosen is a fresh variable each iteration, so each listener hands PlaceTool the
			// prefab of its own button.
			GameObject chosen = prefab;
			Button(prefab.name, Toolbar).onClick.AddListener(() => PlaceTool.SetPrefab(chosen));
		}

		Tools = Object<ToolManager>("ToolManager");
		var ladder = Child<PlaceLadderTool>(Tools.gameObject, "PlaceLadderTool");
		ladder.LadderTile = Prefabs["Ladder"];
		var platform = Child<PlacePlatformTool>(Tools.gameObject, "PlacePlatformTool");
		platform.PlatformTile = Prefabs["Platform"];
		var actor = Child<PlaceActorTool>(Tools.gameObject, "PlaceActorTool");
		actor.ActorPrefab = Prefabs["Walker"];
		// Each tool starts inactive, and its button is named "Select" plus the tool's name, e.g.
		// "SelectPlaceLadderTool".
		foreach (Component tool in new Component[] { ladder, platform, actor, Child<PlaceWallTool>(Tools.gameObject, "PlaceWallTool") })
		{
			tool.gameObject.SetActive(false);
			Button("Select" + tool.name, Toolbar).onClick.AddListener(() => Tools.Select(tool.gameObject));
		}

		// The level name field gets a child Text as its text component; Save and Load read that
		// Text, not the field.
		var levelName = Ui<InputField>("LevelName", new Vector2(100, 20));
		levelName.textComponent = Child<Text>(levelName.gameObject, "LevelNameText");
		Fields[levelName.name] = levelName;
		// Buttons with a null parent become top-level scene objects through Object rather than
		// toolbar children.
		Button("Save", null).gameObject.AddComponent<SaveLevelByName>().TargetText = levelName.textComponent;
		Button("Load", null).gameObject.AddComponent<LoadLevelByName>().TargetText = levelName.textComponent;
		// FileButton watches its own Button, writes into the level name field, and starts with
		// "demo" as its filename text.
		var file = Button("File", null).gameObject.AddComponent<FileButton>();
		file.TargetInputField = levelName;
		file.ObservedButton = file.GetComponent<Button>();
		file.SourceFilename = Child<Text>(file.gameObject, "Filename");
		file.SourceFilename.text = "demo";
		var open = Button("OpenFolder", null).gameObject.AddComponent<OpenFolder>();
		open.GetComponent<Button>().onClick.AddListener(open.Open);
	}

	// a scene object: inactive until the whole scene is built, as a loaded scene wakes at once
	T Object<T>(string name, params Type[] more) where T : Component
	{
		// The callback deactivates the object before New adds any component, and records it for
		// activation at the end of the constructor.
		return New<T>(name, more, go =>
		{
			go.SetActive(false);
			_scene.Add(go);
		});
	}

	T Ui<T>(string name, Vector2 position, params Type[] more) where T : Component
	{
		// RectTransform is put first in the list so that New builds the object with it in place of
		// a plain Transform.
		T ui = Object<T>(name, new[] { typeof(RectTransform) }.Concat(more).ToArray());
		ui.transform.position = position;
		return ui;
	}

	static T Child<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		// Children are parented without keeping a world position, are not recorded in _scene, and
		// follow their parent's active state.
		return New<T>(name, more, go => go.transform.SetParent(parent.transform, false));
	}

	// the object is placed before its components are added, so that they wake only where it is live
	static T New<T>(string name, Type[] more, Action<GameObject> place) where T : Component
	{
		// Only RectTransform goes to the constructor; every other type is added after place has
		// run.
		var go = new GameObject(name, more.Where(t => t == typeof(RectTransform)).ToArray());
		place(go);
		foreach (Type t in more.Where(t => t != typeof(RectTransform)))
			go.AddComponent(t);
		// The requested component is added after the extras.
		return go.AddComponent<T>();
	}

	Button Button(string name, GameObject parent)
	{
		Button button = parent != null ? Child<Button>(parent, name) : Object<Button>(name);
		Buttons[name] = button;
		return button;
	}

	// blank sprites named after the fields they fill, decoration renderers as children, and an effect for each FX field
	T Fill<T>(T c) where T : Component
	{
		// GetFields with no flags returns public fields only, so private fields are left unset; a
		// public Sprite field named Error gets a blank Sprite named "Error".
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType == typeof(Sprite))
				f.SetValue(c, new Sprite { name = f.Name });
			else if (f.FieldType == typeof(SpriteRenderer))
				f.SetValue(c, Child<SpriteRenderer>(c.gameObject, f.Name));
			else if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("FX"))
				f.SetValue(c, Prefab(f.Name, typeof(Effect)));
		}
		return c;
	}

	GameObject Prefab(string name, params Type[] components)
	{
		// Only the first call for a name builds and fills the prefab; later calls return the
		// cached one and ignore their component list.
		if (!Prefabs.ContainsKey(name))
		{
			Prefabs[name] = Engine.Prefab(name, components);
			foreach (Component c in Prefabs[name].GetComponents<Component>())
				Fill(c);
		}
		return Prefabs[name];
	}

	GameObject Block(PlatformType type, Type selector, bool trigger = false, params Type[] more)
	{
		// Only Platform gets an edge collider, along its top; every other block gets a box.
		bool edge = type == PlatformType.Platform;
		var types = new List<Type> { typeof(Block), typeof(SpriteRenderer), edge ? typeof(EdgeCollider2D) : typeof(BoxCollider2D) };
		if (selector != null) types.Add(selector);
		GameObject block = Prefab(type.ToString(), types.Concat(more).ToArray());
		// Trigger blocks go on TriggerLayer, which none of the masks includes.
		block.layer = trigger ? TriggerLayer : PlatformLayer;
		block.GetComponent<Block>().Type = type;
		block.GetComponent<SpriteRenderer>().sprite = new Sprite { name = type.ToString() };
		Collider2D collider = block.GetComponent<Collider2D>();
		collider.isTrigger = trigger;
		if (edge)
			((EdgeCollider2D)collider).points = new[] { new Vector2(0, 1), new Vector2(1, 1) };
		else
			collider.offset = new Vector2(0.5f, 0.5f);
		if (block.GetComponent<CharacterController2D>() != null)
			block.GetComponent<CharacterController2D>().platformMask = PlatformMask;
		if (block.GetComponent<DamageOnContact>() != null)
		{
			// Spikes and Lava both deal 1 damage with a knockback of (2, 8).
			block.GetComponent<DamageOnContact>()._Damage = 1;
			block.GetComponent<DamageOnContact>()._Knockback = new Vector2(2, 8);
		}
		return block;
	}

	GameObject Door()
	{
		// The door is a solid block; its child trigger, centred at (0.5, 0.5) and 2 by 0.8,
		// reaches from x -0.5 to 1.5 and y 0.1 to 0.9.
		GameObject door = Block(PlatformType.Door, null);
		var trigger = Child<BoxCollider2D>(door, "DoorTrigger", typeof(DoorTrigger));
		trigger.isTrigger = true;
		trigger.offset = new Vector2(0.5f, 0.5f);
		trigger.size = new Vector2(2, 0.8f);
		trigger.GetComponent<DoorTrigger>().DoorTile = door.GetComponent<Block>();
		return door;
	}

	GameObject Actor(ActorType type, float durability, params Type[] more)
	{
		// Each actor prefab is a trigger on EnemyLayer whose box, 0.8 by 0.9 raised by 0.45, spans
		// x -0.4 to 0.4 and y 0 to 0.9 around the actor's origin.
		GameObject actor = Prefab(type.ToString(), new[] { typeof(Actor), typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(more).ToArray());
		actor.layer = EnemyLayer;
		actor.GetComponent<Actor>().Type = type;
		actor.GetComponent<Actor>().Durability = durability;
		actor.GetComponent<BoxCollider2D>().isTrigger = true;
		actor.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.45f);
		actor.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.9f);
		Child<Healthbar>(actor, "Healthbar", typeof(RectTransform));
		return actor;
	}

	GameObject Walker()
	{
		// Walkers take 3 durability, patrol at speed 2 and deal 1 damage with knockback (4, 6).
		GameObject walker = Actor(ActorType.Walker, 3, typeof(CharacterController2D), typeof(MovementPatternPatrol), typeof(DamageOnContact));
		walker.GetComponent<CharacterController2D>().platformMask = PlatformMask;
		walker.GetComponent<MovementPatternPatrol>()._Speed = 2;
		walker.GetComponent<DamageOnContact>()._Damage = 1;
		walker.GetComponent<DamageOnContact>()._Knockback = new Vector2(4, 6);
		return walker;
	}

	GameObject Turret(ActorType type, RayDirection direction, float angle, GameObject projectile)
	{
		// Turrets take 2 durability; the gun is 0.5 above the origin, turned about z by angle: 180
		// for left, 0 for right, 90 for up, matching the sight direction.
		GameObject turret = Actor(type, 2, typeof(ShootOnSight));
		var gun = Fill(Child<Ranged>(turret, "Gun"));
		gun.transform.localPosition = new Vector3(0, 0.5f, 0);
		gun.transform.localRotation = Quaternion.Euler(0, 0, angle);
		gun._ClipSize = 3;
		gun._ReloadDelay = 1;
		gun._TriggerDelay = 0.5f;
		gun._Projectile = projectile;
		var sight = turret.GetComponent<ShootOnSight>();
		sight.Directions = direction;
		sight.EnemyMask = PlayerMask;
		sight.BlockingMask = PlatformMask;
		sight.Weapon = gun;
		return turret;
	}

	GameObject Projectile(string name, int targets, bool homing)
	{
		GameObject prefab = Prefab(name, homing ? new[] { typeof(Projectile), typeof(ProjectileHoming) } : new[] { typeof(Projectile) });
		var projectile = prefab.GetComponent<Projectile>();
		projectile._Type = DamageType.Physical;
		// Projectiles hit their targets and platforms: an EnemyBullet has 512 | 256 = 768, the
		// player's Bullet 1024 | 256 = 1280.
		projectile._HitLayers = targets | PlatformMask;
		projectile._Speed = 10;
		projectile._Life = 2;
		projectile._Damage = 1;
		projectile._Knockback = new Vector2(2, 2);
		if (homing)
			prefab.GetComponent<ProjectileHoming>().TurnRate = 2;
		return prefab;
	}

	GameObject PlayerPrefab()
	{
		GameObject player = Prefab("Player", typeof(SpriteRenderer), typeof(Animator), typeof(CharacterController2D), typeof(Motor), typeof(Player), typeof(Interaction), typeof(Inventory), typeof(Weapons));
		player.tag = "Player";
		player.layer = PlayerLayer;
		// The player's box is 0.8 by 0.95, resting on its origin: y from 0 to 0.95.
		player.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.475f);
		player.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.95f);
		player.GetComponent<CharacterController2D>().platformMask = PlatformMask;
		var motor = player.GetComponent<Motor>();
		motor.targetAnimator = player.GetComponent<Animator>();
		motor._RunSpeed = 4;
		motor.EnableWallJump = true;
		player.GetComponent<Player>()._Durability = 3;
		player.GetComponent<Interaction>().Pushable = PlatformMask;
		player.GetComponent<Inventory>().Ammo = 10;
		var gun = Fill(Child<Ranged>(player, "Gun"));
		gun.transform.localPosition = new Vector3(0, 0.5f, 0);
		// A half turn about y maps the gun's local +x onto world -x.
		gun.transform.localRotation = Quaternion.Euler(0, 180, 0);
		gun._ClipSize = 5;
		gun._ReloadDelay = 1;
		gun._TriggerDelay = 0.1f;
		gun._Projectile = Projectile("Bullet", EnemyMask, false);
		var weapons = player.GetComponent<Weapons>();
		weapons._RangedWeapon = gun;
		weapons._Inventory = player.GetComponent<Inventory>();
		// The label child is given the player as its Target.
		Child<UIFollow>(player, "Label", typeof(RectTransform)).Target = player;
		return player;
	}
}
