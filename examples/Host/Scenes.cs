// The example host's scenes: what each build index's scene file holds, made in code as Unity
// would load it (inactive objects, wired, then activated). Art and sound are blank placeholders.
using System;
using System.IO;
using Cydelor.ControlSystem;
using Cydelor.Rendering;
using Cydelor.TriggerSystem;
using Runner;
using Runner.Courses;
using Runner.CreditsEngine;
using Runner.Disclaimer;
using Runner.Engine;
using Runner.MainMenu;
using Runner.Media;
using Runner.Media.Audio;
using Runner.Menu;
using Runner.Menu.InputEngine;
using Runner.Movement;
using Runner.Movement.Automata;
using Runner.Movement.Sensors;
using Runner.MySystem;
using Runner.MySystem.Booting;
using Runner.PlayerManagement;
using Runner.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Builds each scene of the build in code, one public method per scene kind. Every method makes
	/// a root with Make (so it starts inactive), hangs all objects and components beneath it,
	/// assigns their fields, and calls SetActive(true) on the root as its last step. Boot is the
	/// only method with two roots, Global and the Application Bootstrapper. The private helpers
	/// hold the settings that many objects share, such as the menu item's trigger size and the
	/// three-theme array order.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Height of the eyes above the player's feet, in metres. It is used for both the Eye Level
		/// object's offset and Body.eyeLevel, and as the height at which menus and panels are
		/// placed so they sit level with the starting view.
		/// </summary>
		public const float EYE_LEVEL = 1.6f;

		/// <summary> Registers every scene of the build with the engine. </summary>
		public static void RegisterAll()
		{
			// Each build index is paired with the method that builds its objects.
			// SceneManager.LoadScene with that index, as Program.Start does for the boot scene,
			// runs the method.
			SceneManager.RegisterScene(CONSTANT.BUILDINDEX_BOOTSTRAPPER, Boot);
			SceneManager.RegisterScene(CONSTANT.BUILDINDEX_DISCLAIMER, Disclaimer);
			SceneManager.RegisterScene(CONSTANT.BUILDINDEX_MAINMENU, MainMenu);
			SceneManager.RegisterScene(CONSTANT.BUILDINDEX_CREDITS, Credits);
			// Every stage index uses the same Stage method. For example, with 9 worlds of 3 stages
			// and a base index of 4, the loop registers indices 4 through 30.
			for (int i = 0; i < CONSTANT.COUNT_WORLD * CONSTANT.COUNT_STAGESPERWORLD; i++)
				SceneManager.RegisterScene(CONSTANT.BUILDINDEX_BASE_LEVEL + i, Stage);
		}

		/* Building blocks */
		private static GameObject Make(string name, Transform parent = null, Vector3 position = default, int layer = 0)
		{
			// The layer is set on this object alone. Children made later keep layer 0 unless they
			// pass their own, as a menu item's label does.
			var gameObject = new GameObject(name) { layer = layer };
			// A root is deactivated at once, so nothing built beneath it wakes before its scene
			// method activates it. A child stays active in itself but remains inactive in the
			// hierarchy until its root is activated.
			if (parent == null)
				gameObject.SetActive(false);
			else
				gameObject.transform.SetParent(parent);
			// The position is set after parenting, so for a child it is an offset from the parent.
			// For a root it is a world position.
			gameObject.transform.localPosition = position;
			return gameObject;
		}

		private static T Add<T>(GameObject gameObject) where T : Component => gameObject.AddComponent<T>();

		private static Text MakeText(string name, Transform parent, string content = "")
		{
			// The Text sits on its own child object, named after the caller's name, so Program's
			// report prints lines under that name.
			var text = Add<Text>(Make(name, parent));
			// The default "" means nothing is printed for the Text at first. Program.Report stays
			// silent for an empty or null content that has never shown a value, so a line appears
			// only once real content is set.
			text.text = content;
			return text;
		}

		/// <summary>
		/// Size and centre are in the object's local space. With isTrigger false the box is solid;
		/// only gem, zone and menu item boxes pass true.
		/// </summary>
		private static BoxCollider MakeBox(GameObject gameObject, Vector3 size, Vector3 center = default, bool isTrigger = false)
		{
			var box = Add<BoxCollider>(gameObject);
			box.size = size;
			box.center = center;
			box.isTrigger = isTrigger;
			return box;
		}

		private static Model MakeModel(string name, Transform parent, Vector3 position = default)
		{
			var model = Add<Model>(Make(name, parent, position));
			// The Renderer goes on the same object as the Model, not on a child.
			Add<Renderer>(model.gameObject);
			return model;
		}

		private static Origin MakeOrigin(Transform parent)
		{
			var origin = Add<Origin>(Make("Origin", parent));
			// Origin's transform field is given its own object's transform.
			origin.transform = origin.gameObject.transform;
			return origin;
		}

		private static Material MakeMaterial(string name) => new Material { name = name };

		/// <summary>
		/// Always three textures per name, in the order Urban, Uptown, Night. This is the same
		/// order used by the colour arrays, music clips and ambience clips in Boot.
		/// </summary>
		private static Texture[] MakeTextures(string name) =>
			new Texture[] { new Texture { name = name + " (Urban)" }, new Texture { name = name + " (Uptown)" }, new Texture { name = name + " (Night)" } };

		/// <summary>
		/// One clip per name, in the order the names are given. Callers rely on that order, as Boot
		/// does when it reads ambiences[0] to ambiences[2].
		/// </summary>
		private static AudioClip[] MakeClips(params string[] names) => Array.ConvertAll(names, AudioClip.Create);

		private static LayerMask Mask(params int[] layers)
		{
			// Each layer sets its own bit. For layers 0 and 2 the value is 1 | 4 = 5. Repeating a
			// layer changes nothing. In C#, a shift of 32 or more wraps around, so layer 32 would
			// set bit 0.
			int value = 0;
			foreach (int layer in layers)
				value |= 1 << layer;
			return value;
		}

		/// <summary>
		/// This is an expression-bodied property, so every read builds the mask afresh from the
		/// three solid layers. The motor, both wall modules, the tasker and the raycaster each
		/// receive the same value.
		/// </summary>
		private static LayerMask SolidMask => Mask(CONSTANT.LAYER_SOLID_DEFAULT, CONSTANT.LAYER_SOLID_STICKY, CONSTANT.LAYER_SOLID_OBSTACLE);

		/// <summary> A gaze item: a trigger box on the UI layer, its label and its action, if any. </summary>
		private static MenuItem MakeMenuItem(string name, Transform parent, Vector3 position, string label, UnityAction call, float confirmDuration = 1.5f)
		{
			// The object sits on the UI layer, the one layer in the reticle raycaster's uiMask.
			// Its label child stays on layer 0.
			GameObject gameObject = Make(name, parent, position, CONSTANT.LAYER_UI);
			var menuItem = Add<MenuItem>(gameObject);
			// The box is a trigger 1 m wide, 0.4 m tall and 1 m deep, centred on the item, so gaze
			// hits it while no body collides with it.
			menuItem.collider = MakeBox(gameObject, new Vector3(1f, 0.4f, 1f), isTrigger: true);
			menuItem.root = gameObject;
			// The default is 1.5 seconds. Clear passes 3 instead.
			menuItem.confirmDuration = confirmDuration;
			menuItem.action = new UnityEvent();
			// With a null call the event is still created but stays empty, as for the Speed
			// option.
			if (call != null)
				menuItem.action.AddListener(call);
			menuItem.text = MakeText(name + " Label", gameObject.transform, label);
			return menuItem;
		}

		private static MenuItemManager MakeMenuItemManager(Transform parent, params MenuItem[] menuItems)
		{
			var manager = Add<MenuItemManager>(Make("Menu Item Manager", parent));
			manager.menuItems = menuItems;
			return manager;
		}

		private static Firework MakeFirework(Transform parent, int index)
		{
			var firework = Add<Firework>(Make("Firework " + index, parent));
			// The particle system is on the firework's own object.
			firework.particleSystem = Add<ParticleSystem>(firework.gameObject);
			return firework;
		}

		/* Scene 0: the boot scene */
		public static void Boot()
		{
			// Global is one root holding the managers that Boot wires, the system camera, audio
			// sources and the player.
			GameObject global = Make("Global");
			var bootstrapDriver = Add<BootstrapDriver>(global);
			var transitionController = Add<TransitionController>(global);
			var stopwatch = Add<Stopwatch>(global);
			// The stopwatch starts disabled.
			stopwatch.enabled = false;

			var quitListener = Add<QuitListener>(global);
			GameObject systemCamera = Make("System Camera", global.transform);
			// The quit prompt's Text is a child of the System Camera. Program.IsVisible walks up
			// the parents and reports any Text beneath a disabled Camera as hidden, so the prompt
			// shows only while that camera is enabled.
			quitListener.systemCamera = Add<Camera>(systemCamera);
			quitListener.confirmText = MakeText("Quit Prompt", systemCamera.transform);
			quitListener.confirmDuration = 3f;
			// Waiting time for the quit prompt, in seconds. The listener starts disabled.
			quitListener.enabled = false;

			var graphicsManager = Add<GraphicsManager>(global);
			graphicsManager.theme = Theme.Unknown;
			// Like themeColors, cloudColors and cloudTroughColors, this holds three entries in the
			// Urban, Uptown, Night order of the textures.
			graphicsManager.tintColors = new[] { new Color(0.1f, 0.1f, 0.2f), new Color(0.2f, 0.1f, 0.1f), new Color(0f, 0f, 0.1f) };
			graphicsManager.flagMaterial = MakeMaterial("Flag");
			graphicsManager.armMaterial = MakeMaterial("Arm");
			graphicsManager.decorationTextures = MakeTextures("Decoration");
			graphicsManager.themeColors = new[] { new Color(1f, 0.5f, 0f), new Color(0f, 0.8f, 0.4f), new Color(0.6f, 0.2f, 1f) };
			graphicsManager.diamondMaterial = MakeMaterial("Diamond");
			graphicsManager.diamondTextures = MakeTextures("Diamond");
			graphicsManager.fireworkMaterial = MakeMaterial("Firework");
			graphicsManager.fireworkTextures = MakeTextures("Firework");
			graphicsManager.beaconMaterial = MakeMaterial("Beacon");
			graphicsManager.cloudMaterial = MakeMaterial("Cloud");
			graphicsManager.cloudColors = new[] { Color.white, new Color(1f, 0.9f, 0.8f), new Color(0.2f, 0.2f, 0.3f) };
			graphicsManager.cloudTroughColors = new[] { new Color(0.8f, 0.8f, 0.9f), new Color(0.9f, 0.7f, 0.6f), new Color(0.1f, 0.1f, 0.2f) };
			graphicsManager.skyboxUrban = MakeMaterial("Skybox (Urban)");
			graphicsManager.skyboxUptown = MakeMaterial("Skybox (Uptown)");
			graphicsManager.skyboxNight = MakeMaterial("Skybox (Night)");

			var cloudManager = Add<CloudManager>(global);
			GameObject clouds = Make("Clouds", global.transform);
			cloudManager.cloudTransform = clouds.transform;
			cloudManager.renderer = Add<Renderer>(clouds);
			// Cloud grid size is 10, refreshed every 1 second.
			cloudManager.gridSize = 10f;
			cloudManager.refreshInterval = 1f;

			var musicManager = Add<MusicManager>(global);
			musicManager.audioSource = Add<AudioSource>(Make("Music", global.transform));
			musicManager.maxVolume = 0.8f;
			musicManager.musics = MakeClips("Music (Urban)", "Music (Uptown)", "Music (Night)");
			musicManager.theme = Theme.Unknown;

			var ambienceManager = Add<AmbienceManager>(global);
			ambienceManager.audioSourceA = Add<AudioSource>(Make("Ambience A", global.transform));
			ambienceManager.audioSourceB = Add<AudioSource>(Make("Ambience B", global.transform));
			AudioClip[] ambiences = MakeClips("Ambience (Urban)", "Ambience (Uptown)", "Ambience (Night)");
			ambienceManager.ambienceUrban = ambiences[0];
			ambienceManager.ambienceUptown = ambiences[1];
			ambienceManager.ambienceNight = ambiences[2];
			// B is main until the first SetAmbience; with Sounds on again, Play starts the Urban ambience.
			ambienceManager.audioSourceB.clip = ambiences[0];
			// One ambience volume per theme, in the same three-theme order.
			ambienceManager.volumes = new[] { 0.6f, 0.5f, 0.4f };

			var audioHelper = Add<AudioHelper>(global);
			audioHelper.audioManager = Add<AudioManager>(global);
			// The audio manager is limited to 8 sources.
			audioHelper.audioManager.audioSourceCapacity = 8;
			audioHelper.audioBank = Add<AudioBank>(global);
			// Each bank is filled from ClipNames constants, so a clip is named exactly as the
			// constant.
			audioHelper.audioBank.systemSounds = MakeClips(ClipNames.NOTIFY, ClipNames.REAPPEAR_1, ClipNames.REAPPEAR_2, ClipNames.DING_LOW, ClipNames.DING_HIGH);
			audioHelper.audioBank.gameSounds = MakeClips(ClipNames.TERMINATE, ClipNames.COLLECT);
			audioHelper.audioBank.effectsSounds = MakeClips(ClipNames.MANTLE, ClipNames.LAND, ClipNames.BUMP, ClipNames.BUMP_GLASS, ClipNames.PUSHOFF, ClipNames.GRIP, ClipNames.RELEASE, ClipNames.EXPLODE);
			audioHelper.audioBank.impactSounds = MakeClips(ClipNames.FOLIAGE, ClipNames.BRICK, ClipNames.METAL, ClipNames.GLASS);

			// The player is made under Global, so it becomes active together with Global.
			Player player = MakePlayer(global.transform);
			// The tint colours the material that the player's CameraTinter draws.
			graphicsManager.tintMaterial = player.cameraTinter.material;

			// The bootstrapper is a second root, apart from Global.
			GameObject bootstrapperObject = Make("Application Bootstrapper");
			var bootstrapper = Add<ApplicationBootstrapper>(bootstrapperObject);
			bootstrapper.global = global;
			bootstrapper.bootstrapDriver = bootstrapDriver;
			bootstrapper.transitionController = transitionController;
			bootstrapper.stopwatch = stopwatch;
			bootstrapper.quitListener = quitListener;
			bootstrapper.graphicsManager = graphicsManager;
			bootstrapper.cloudManager = cloudManager;
			bootstrapper.musicManager = musicManager;
			bootstrapper.ambienceManager = ambienceManager;
			bootstrapper.audioHelper = audioHelper;
			bootstrapper.player = player;
			bootstrapper.uiAtlas = new SpriteAtlas { name = "UI" };
			// One sprite per name is added to the UI atlas.
			foreach (string sprite in new[] { "Reticle", "Progress (Bar)", "Logo", "Diamond", "Flag", "Trophy" })
				bootstrapper.uiAtlas.Add(Sprite.Create(sprite));
			// One entry for each of the 32 layers that a LayerMask's bits cover, all set to 0.
			bootstrapper.layerCullDistances = new float[32];
			bootstrapper.successParent = Make("Success View", bootstrapperObject.transform);
			MakeText("Loading Text", bootstrapper.successParent.transform, "Loading");
			bootstrapper.errorParent = Make("Error View", bootstrapperObject.transform);
			// The message names a gyroscope. Program sets SystemInfo.supportsGyroscope from its
			// --no-gyro argument before this scene loads.
			MakeText("Error Text", bootstrapper.errorParent.transform, "This game needs a phone with a gyroscope.");
			// The error view starts inactive, so at first only the Loading text is reported as
			// visible.
			bootstrapper.errorParent.SetActive(false);

			// Global is activated first, so its components have woken before the bootstrapper's
			// object is activated on the next line.
			global.SetActive(true);
			bootstrapperObject.SetActive(true);
		}

		/// <summary> The player, with every component that Player, Body and MovementTasker name. </summary>
		private static Player MakePlayer(Transform parent)
		{
			// The Player layer is set on the root only. Rotation Basis, Head and the other
			// children stay on layer 0.
			GameObject root = Make("Player", parent, layer: CONSTANT.LAYER_PLAYER);
			var player = Add<Player>(root);
			var controller = Add<CharacterController>(root);
			// Height 1.8 with a centre at 0.9 puts the capsule's bottom at the root's origin (0.9
			// − 0.9 = 0) and its top at 1.8. The feet are therefore at the root, below the 1.6 eye
			// level.
			controller.radius = 0.3f;
			controller.height = 1.8f;
			controller.center = new Vector3(0, 0.9f, 0);
			controller.skinWidth = 0.08f;

			// The chain runs Root > Rotation Basis > Eye Level > Camera Rig > Head. With the rig
			// and head left at zero, the camera starts 1.6 m above the root.
			GameObject rotationBasis = Make("Rotation Basis", root.transform);
			// The rig rests at eye level, where MantleModule and CameraBobModule move it as the eye.
			GameObject eyeLevel = Make("Eye Level", rotationBasis.transform, new Vector3(0, EYE_LEVEL, 0));
			GameObject cameraRig = Make("Camera Rig", eyeLevel.transform);
			GameObject head = Make("Head", cameraRig.transform);

			var body = Add<Body>(root);
			body.body = root.transform;
			body.rotationBasis = rotationBasis.transform;
			body.head = head.transform;
			body.characterController = controller;
			// This must equal the Eye Level object's offset above. Both read EYE_LEVEL, so
			// changing the constant moves both together.
			body.eyeLevel = EYE_LEVEL;
			player.body = body;

			player.camera = Add<Camera>(head);
			player.cameraTinter = Add<CameraTinter>(head);
			player.cameraTinter.material = MakeMaterial("Camera Tint");

			player.xrInput = Add<XRInput>(root);
			// Program's look command sets the CenterEye rotation through InputTracking. XRInput is
			// the component given the body as its target.
			player.xrInput.target = body;

			// All movement modules share the root object, and each is wired to the others by field
			// below rather than found at run time.
			var velocityModule = Add<VelocityModule>(root);
			var motor = Add<EventsMotor>(root);
			var tasker = Add<MovementTasker>(root);
			var machine = Add<MovementMachine>(root);
			var ground = Add<GroundMovementModule>(root);
			var sliding = Add<SlidingModule>(root);
			var wallRunning = Add<WallRunningModule>(root);
			var ledgeTester = Add<LedgeTester>(root);
			var ledgeSensor = Add<LedgeSensor>(root);
			var deathSensor = Add<DeathSensor>(root);
			var mantle = Add<MantleModule>(root);
			var bob = Add<CameraBobModule>(root);
			player.velocityModule = velocityModule;
			player.motor = motor;
			player.movementTasker = tasker;
			player.movementMachine = machine;
			player.cameraBobModule = bob;

			velocityModule.body = body;
			velocityModule.motor = motor;
			velocityModule.updateDirection = true;
			velocityModule.updateGravity = true;
			velocityModule.airborneInfluence = 0.05f;

			motor.characterController = controller;
			motor.velocityModule = velocityModule;
			motor.solidLayerMask = SolidMask;
			// The motor starts disabled.
			motor.enabled = false;

			ground.body = body;
			ground.motor = motor;
			ground.velocityModule = velocityModule;

			foreach (WallMovementModule wall in new WallMovementModule[] { sliding, wallRunning })
			{
				wall.body = body;
				wall.motor = motor;
				wall.velocityModule = velocityModule;
				wall.facingNormalAngle = 60f;
				wall.collisionMask = SolidMask;
				// Reach is 0.3 + 0.2 = 0.5 m, measured with the capsule's radius included.
				wall.reach = controller.radius + 0.2f;
				wall.cancelConfirmDuration = 0.2f;
				wall.deadAngle = 60f;
				// Both wall modules start disabled.
				wall.enabled = false;
			}
			// Only wall running has speed limits: at least 2 horizontally, and a vertical speed no
			// lower than −1.
			wallRunning.minSpeed = 2f;
			wallRunning.minVerticalSpeed = -1f;

			ledgeTester.body = body;
			ledgeTester.velocityModule = velocityModule;
			ledgeTester.fallSpeedThreshold = -6f;
			ledgeTester.normalAngleDefault = 60f;
			ledgeTester.stepReach = 0.6f;
			ledgeTester.maxClimbY = 2.2f;
			ledgeTester.kappa = 0.8f;
			ledgeTester.climbAirborneReach = 0.8f;

			ledgeSensor.body = body;
			ledgeSensor.ledgeTester = ledgeTester;
			ledgeSensor.velocityModule = velocityModule;
			// Unlike SolidMask, the ledge sensor queries only the obstacle layer.
			ledgeSensor.queryCollisionMask = Mask(CONSTANT.LAYER_SOLID_OBSTACLE);
			ledgeSensor.queryDistance = 0.6f;
			// The ledge sensor, death sensor and reticle raycaster all start disabled.
			ledgeSensor.enabled = false;

			deathSensor.body = body;
			// The critical height of −10 lies 9 m below the 1 m-thick floor of the stage scenes.
			deathSensor.criticalHeight = -10f;
			deathSensor.enabled = false;

			mantle.body = body;
			mantle.viewer = cameraRig.transform;
			mantle.minCrouchHeight = 0.2f;

			bob.target = cameraRig.transform;
			bob.duration = 0.3f;
			bob.maxBobDistance = 0.15f;
			bob.enableCameraEffects = true;

			tasker.body = body;
			tasker.motor = motor;
			tasker.movementMachine = machine;
			tasker.velocityModule = velocityModule;
			tasker.ledgeTester = ledgeTester;
			tasker.mantleModule = mantle;
			tasker.cameraBobModule = bob;
			tasker.ledgeSensor = ledgeSensor;
			tasker.deathSensor = deathSensor;
			tasker.slidingModule = sliding;
			tasker.wallRunningModule = wallRunning;
			tasker.jumpRestoreLayerMask = SolidMask;

			machine.body = body;
			machine.motor = motor;
			machine.movementTasker = tasker;
			machine.groundMovementModule = ground;
			machine.slidingModule = sliding;
			machine.wallRunningModule = wallRunning;
			machine.ledgeTester = ledgeTester;
			machine.mantleModule = mantle;
			machine.cameraBobModule = bob;
			machine.velocityModule = velocityModule;
			machine.ledgeSensor = ledgeSensor;
			machine.deathSensor = deathSensor;

			var mediaAdapter = Add<MovementMachineMediaAdapter>(root);
			mediaAdapter.movementMachine = machine;
			mediaAdapter.velocityModule = velocityModule;
			mediaAdapter.motor = motor;
			mediaAdapter.deathSensor = deathSensor;
			mediaAdapter.minVerticalSpeed = 2f;
			mediaAdapter.maxVerticalSpeed = 12f;
			player.movementMachineMediaAdapter = mediaAdapter;

			var raycaster = Add<UIReticleRaycaster>(head);
			raycaster.body = body;
			// Hits can land on UI items or on any solid layer, while uiMask picks out the UI layer
			// alone.
			raycaster.collisionMask = Mask(CONSTANT.LAYER_UI) | SolidMask;
			raycaster.uiMask = Mask(CONSTANT.LAYER_UI);
			raycaster.defaultDistance = 2f;
			raycaster.maxDistance = 20f;
			raycaster.enabled = false;
			// The reticle sits 2 m ahead of the head, the same as the raycaster's defaultDistance.
			GameObject reticleObject = Make("Reticle", head.transform, new Vector3(0, 0, 2f));
			var reticle = Add<Reticle>(reticleObject);
			reticle.target = reticleObject.transform;
			reticle.reticleImage = Add<Image>(Make("Reticle Image", reticleObject.transform));
			reticle.backImage = Add<Image>(Make("Progress Back", reticleObject.transform));
			reticle.barImage = Add<Image>(Make("Progress Bar", reticleObject.transform));
			reticle.model = MakeModel("Reticle Model", reticleObject.transform);
			raycaster.reticle = reticle;
			player.reticleRaycaster = raycaster;

			GameObject phoneObject = Make("Phone", head.transform, new Vector3(0.2f, -0.4f, 0.4f));
			var phone = Add<Phone>(phoneObject);
			// The Phone component is given its own object through the phone field.
			phone.phone = phoneObject;
			phone.bannerText = MakeText("Phone Banner", phoneObject.transform);
			phone.infoText = MakeText("Phone Time", phoneObject.transform);
			phone.animator = Add<Animator>(phoneObject);
			phone.logoParent = Make("Logo", phoneObject.transform);
			phone.logoImage = Add<Image>(phone.logoParent);
			phone.objectiveParent = Make("Objective", phoneObject.transform);
			phone.diamondImage = Add<Image>(phone.objectiveParent);
			phone.objectiveText = MakeText("Phone Gems", phone.objectiveParent.transform);
			phone.exitingParent = Make("Exiting", phoneObject.transform);
			phone.flagImage = Add<Image>(phone.exitingParent);
			phone.postgameParent = Make("Postgame", phoneObject.transform);
			phone.trophyImage = Add<Image>(phone.postgameParent);
			player.phone = phone;

			// The arm brings the phone up when the player looks down.
			var arm = Add<Arm>(root);
			arm.target = phoneObject.transform;
			// The arm moves the phone, its target, between the Phone Focused and Phone Away
			// points, both children of the head. The phone itself starts at a third offset.
			arm.focused = Make("Phone Focused", head.transform, new Vector3(0f, -0.3f, 0.35f)).transform;
			arm.away = Make("Phone Away", head.transform, new Vector3(0.25f, -0.6f, 0.2f)).transform;
			arm.sensitivity = 2f;

			return player;
		}

		/* Scene 1: the disclaimer */
		public static void Disclaimer()
		{
			GameObject scene = Make("Disclaimer Scene");
			var bootstrapper = Add<DisclaimerBootstrapper>(scene);
			// The disclaimer scene has a single root with its own Origin for the bootstrapper.
			bootstrapper.origin = MakeOrigin(scene.transform);

			// The panel sits at eye level, 4 m ahead.
			GameObject panel = Make("Disclaimer", scene.transform, new Vector3(0, EYE_LEVEL, 4f));
			var disclaimer = Add<Runner.MySystem.Disclaimer>(panel);
			MakeText("Disclaimer Text", panel.transform, "Play in a safe, open place. Stay seated if you feel unwell.");
			disclaimer.minReadTime = 3f;
			disclaimer.reticleDistance = 2f;
			disclaimer.readingAngle = 30f;
			// The Play item sits at 0.5 m height (1.6 − 1.1), 3 m ahead, below the text and nearer
			// than it. Gazing at it runs Disclaimer.Accept.
			disclaimer.playMenuItem = MakeMenuItem("Play", scene.transform, new Vector3(0, EYE_LEVEL - 1.1f, 3f), "Play", disclaimer.Accept);
			// The manager holds this one item.
			MakeMenuItemManager(scene.transform, disclaimer.playMenuItem);

			scene.SetActive(true);
		}

		/* Scene 2: the main menu */
		public static void MainMenu()
		{
			GameObject scene = Make("Main Menu Scene");
			var bootstrapper = Add<MainMenuBootstrapper>(scene);
			bootstrapper.origin = MakeOrigin(scene.transform);

			// Ahead: the nine courses, three by three.
			var mainMenu = Add<Runner.MainMenu.MainMenu>(Make("Main Menu", scene.transform));
			// One course item per world. The layout below places them in rows of three.
			mainMenu.courseMenuItems = new MenuItem[CONSTANT.COUNT_WORLD];
			for (int i = 0; i < CONSTANT.COUNT_WORLD; i++)
			{
				// This copy is needed because C# lambdas capture the for-loop variable itself.
				// Without it, every item's action would read i after the loop had ended.
				int world = i;
				// The column is i % 3 − 1, giving −1, 0 or 1 times 1.2 m. The row is 1 − i / 3,
				// giving 1, 0 or −1 m around eye level. For example, item 5 is at x 1.2 and y 1.6,
				// 4 m ahead.
				var position = new Vector3((i % 3 - 1) * 1.2f, EYE_LEVEL + (1 - i / 3) * 1f, 4f);
				mainMenu.courseMenuItems[i] = MakeMenuItem("Course " + (i + 1), scene.transform, position, (i + 1).ToString(), () => mainMenu.LoadWorld(world));
			}
			for (int i = 0; i < CONSTANT.COUNT_WORLD; i++)
			{
				MenuItem item = mainMenu.courseMenuItems[i];
				// Neighbours are set in a second pass, so every item already exists. Centre item 4
				// links left to 3, right to 5, up to 1 and down to 7. Item 0 has no left or up
				// neighbour.
				item.selectOnLeft = i % 3 > 0 ? mainMenu.courseMenuItems[i - 1] : null;
				item.selectOnRight = i % 3 < 2 ? mainMenu.courseMenuItems[i + 1] : null;
				item.selectOnUp = i >= 3 ? mainMenu.courseMenuItems[i - 3] : null;
				item.selectOnDown = i < 6 ? mainMenu.courseMenuItems[i + 3] : null;
			}

			// Left: the best-times poster and Clear.
			var poster = Add<TrackRecordPosterManager>(Make("Poster", scene.transform, new Vector3(-4f, EYE_LEVEL, 0)));
			mainMenu.trackRecordPosterManager = poster;
			poster.trackRecordPosterEntries = new TrackRecordPosterEntry[CONSTANT.COUNT_WORLD];
			for (int i = 0; i < CONSTANT.COUNT_WORLD; i++)
			{
				string row = "Poster " + (i + 1);
				// Rows are 0.2 m apart, starting 1.2 m above the poster's eye-level centre. Row 9
				// (i = 8) sits at −0.4.
				var entry = Add<TrackRecordPosterEntry>(Make(row, poster.transform, new Vector3(0, 1.2f - i * 0.2f, 0)));
				entry.titleText = MakeText(row + " Title", entry.transform);
				entry.overallTimeText = MakeText(row + " Overall", entry.transform);
				entry.course1TimeText = MakeText(row + " Stage 1", entry.transform);
				entry.course2TimeText = MakeText(row + " Stage 2", entry.transform);
				entry.course3TimeText = MakeText(row + " Stage 3", entry.transform);
				poster.trackRecordPosterEntries[i] = entry;
			}
			// Clear waits 3 seconds of gaze instead of 1.5, and sits 1 m below the poster.
			MenuItem clear = MakeMenuItem("Clear", scene.transform, new Vector3(-4f, EYE_LEVEL - 1f, 0), "Clear", mainMenu.Clear, 3f);

			// Right: the options, top to bottom.
			var options = Add<OptionsMenuManager>(Make("Options", scene.transform));
			string[] names = { "Music", "Sounds", "VR Mode", "Quality", "Speed", "HUD", "Hints" };
			// Speed is shown, not cycled, from this menu (CycleSpeed throws): its item runs no action.
			UnityAction[] calls = { options.CycleMusic, options.CycleSound, options.CycleVRMode, options.CycleQuality, null, options.CycleHud, options.CycleHints };
			var optionItems = new MenuItem[names.Length];
			for (int i = 0; i < names.Length; i++)
				optionItems[i] = MakeMenuItem(names[i], scene.transform, new Vector3(4f, EYE_LEVEL + 1.5f - i * 0.5f, 0), "", calls[i]);
			for (int i = 0; i < names.Length; i++)
			{
				optionItems[i].selectOnUp = i > 0 ? optionItems[i - 1] : null;
				optionItems[i].selectOnDown = i < names.Length - 1 ? optionItems[i + 1] : null;
			}
			options.musicMenuItem = optionItems[0];
			options.soundsMenuItem = optionItems[1];
			options.vrModeMenuItem = optionItems[2];
			options.qualityMenuItem = optionItems[3];
			options.speedMenuItem = optionItems[4];
			options.hudMenuItem = optionItems[5];
			options.hintsMenuItem = optionItems[6];

			// The manager's list holds the courses first, Clear at the index equal to the course
			// count, then the options. With 9 courses and 7 options that makes 17 items.
			var allItems = new MenuItem[mainMenu.courseMenuItems.Length + 1 + optionItems.Length];
			mainMenu.courseMenuItems.CopyTo(allItems, 0);
			allItems[mainMenu.courseMenuItems.Length] = clear;
			optionItems.CopyTo(allItems, mainMenu.courseMenuItems.Length + 1);
			MenuItemManager manager = MakeMenuItemManager(scene.transform, allItems);

			// The gamepad: one grid a side; none behind.
			var inputModule = Add<InputModule>(Make("Input Module", scene.transform));
			inputModule.menuItemManager = manager;
			// The facing angle is 45 degrees.
			inputModule.facingAngle = 45f;
			inputModule.forwardVRNavigation = MakeNavigation("Courses Grid", scene.transform, mainMenu.courseMenuItems);
			// The left grid holds Clear alone, not the poster rows.
			inputModule.leftVRNavigation = MakeNavigation("Poster Grid", scene.transform, clear);
			inputModule.rightVRNavigation = MakeNavigation("Options Grid", scene.transform, optionItems);

			scene.SetActive(true);
		}

		private static VRNavigation MakeNavigation(string name, Transform parent, params MenuItem[] menuItems)
		{
			var navigation = Add<VRNavigation>(Make(name, parent));
			navigation.menuItems = menuItems;
			return navigation;
		}

		/* Scenes 4 to 30: a stage, the same course for each */
		public static void Stage()
		{
			GameObject scene = Make("Stage Scene");
			var bootstrapper = Add<CourseBootstrapper>(scene);
			// The bootstrapper and the course share the root and one Origin.
			var course = Add<Course>(scene);
			bootstrapper.course = course;
			course.origin = MakeOrigin(scene.transform);
			bootstrapper.origin = course.origin;

			// A floor 6 wide from z -5 to 35, its top at 0; below it, open space.
			GameObject floor = Make("Floor", scene.transform, layer: CONSTANT.LAYER_SOLID_DEFAULT);
			// The floor is on the default solid layer and is tagged as concrete.
			floor.tag = CONSTANT.TAG_OBSTACLE_CONCRETE;
			MakeBox(floor, new Vector3(6f, 1f, 40f), new Vector3(0, -0.5f, 15f));

			var objectiveManager = Add<ObjectiveManager>(Make("Objective Manager", scene.transform));
			course.objectiveManager = objectiveManager;
			objectiveManager.objectives = new Objective[3];
			for (int i = 0; i < objectiveManager.objectives.Length; i++)
			{
				// Gems sit on the centre line at z 6, 12 and 18.
				var objective = Add<Objective>(Make("Gem " + (i + 1), scene.transform, new Vector3(0, 0, 6f + 6f * i)));
				objective.gemModel = MakeModel("Gem Model", objective.transform, new Vector3(0, 1f, 0));
				objective.beaconModel = MakeModel("Gem Beacon", objective.transform);
				objective.trigger = Make("Gem Trigger", objective.transform, layer: CONSTANT.LAYER_TRIGGER);
				// The trigger is 1.5 m square and 2 m tall, centred 1 m up, so it spans heights 0
				// to 2. This overlaps the 0–1.8 capsule of a player walking on the floor.
				MakeBox(objective.trigger, new Vector3(1.5f, 2f, 1.5f), new Vector3(0, 1f, 0), true);
				Add<Trigger>(objective.trigger);
				objectiveManager.objectives[i] = objective;
			}

			// The terminus is at z 26, past the last gem and short of the floor's far end.
			var terminus = Add<Terminus>(Make("Terminus", scene.transform, new Vector3(0, 0, 26f)));
			course.terminus = terminus;
			terminus.objectiveManager = objectiveManager;
			var terminusModel = Add<TerminusModel>(Make("Terminus Model", terminus.transform));
			terminusModel.closedRenderer = Add<Renderer>(Make("Closed", terminusModel.transform));
			terminusModel.openRenderer = Add<Renderer>(Make("Open", terminusModel.transform));
			terminus.terminusModel = terminusModel;
			terminus.zoneModel = MakeModel("Zone", terminus.transform);
			GameObject zoneTrigger = Make("Zone Trigger", terminus.zoneModel.transform, layer: CONSTANT.LAYER_TRIGGER);
			// The zone trigger is centred 1.5 m up its 3 m height, so it spans heights 0 to 3 and
			// z 25 to 27 around the terminus.
			MakeBox(zoneTrigger, new Vector3(3f, 3f, 2f), new Vector3(0, 1.5f, 0), true);
			Add<Trigger>(zoneTrigger);
			terminus.beacon = Add<Beacon>(Make("Terminus Beacon", terminus.transform));
			terminus.beacon.renderer = Add<Renderer>(terminus.beacon.gameObject);

			var fireworks = Add<FireworksManager>(Make("Fireworks", scene.transform, new Vector3(0, 8f, 30f)));
			fireworks.fireworks = new[] { MakeFirework(fireworks.transform, 1), MakeFirework(fireworks.transform, 2), MakeFirework(fireworks.transform, 3) };
			course.fireworksManager = fireworks;

			// ShaderUpdater is added with no fields set.
			Add<ShaderUpdater>(scene);

			var mediaAdapter = Add<CourseMediaAdapter>(scene);
			mediaAdapter.objectiveManager = objectiveManager;

			var hints = Add<HintsManager>(scene);
			hints.objectiveManager = objectiveManager;
			hints.terminus = terminus;
			bootstrapper.hintsManager = hints;

			scene.SetActive(true);
		}

		/* Scene 3: the credits */
		public static void Credits()
		{
			GameObject scene = Make("Credits Scene");
			var bootstrapper = Add<CreditsBootstrapper>(scene);
			bootstrapper.origin = MakeOrigin(scene.transform);

			GameObject canvas = Make("Credits Canvas", scene.transform, new Vector3(0, EYE_LEVEL, 5f));
			var credits = Add<CreditsManager>(canvas);
			// The names are read from Resources/Credits.txt beside the executable when this scene
			// is built. If the file is missing, ReadAllText throws, which Main's FormatException
			// handler does not catch.
			credits.namesTextAssset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Credits.txt")));
			credits.initialDelay = 1f;
			credits.displayDuration = 2f;
			credits.titleText = MakeText("Credits Title", canvas.transform);
			credits.nameText = MakeText("Credits Name", canvas.transform);
			credits.canvasAnimator = Add<Animator>(canvas);
			bootstrapper.creditsManager = credits;

			var fireworks = Add<CreditsFireworksManager>(Make("Credits Fireworks", scene.transform));
			fireworks.fireworks = new Firework[8];
			for (int i = 0; i < fireworks.fireworks.Length; i++)
				fireworks.fireworks[i] = MakeFirework(fireworks.transform, i + 1);
			fireworks.fireworkMinDelay = 0.1f;
			fireworks.fireworkMaxDelay = 0.3f;
			// Bursts centre 10 m up and 20 m ahead, within a radius of 6 m.
			fireworks.blastOrigin = new Vector3(0, 10f, 20f);
			fireworks.blastRadius = 6f;
			credits.creditsFireworksManager = fireworks;

			// Return (the Submit key) skips.
			var skip = Add<KeyListener>(Make("Skip", scene.transform));
			skip.keyCode = KeyCode.Return;
			// Program.Press holds Return for exactly one frame for Submit, so a Down listener sees
			// a single press.
			skip.keyAction = KeyAction.Down;
			skip.actions = new UnityEvent();
			skip.actions.AddListener(credits.Skip);

			scene.SetActive(true);
		}
	}
}
