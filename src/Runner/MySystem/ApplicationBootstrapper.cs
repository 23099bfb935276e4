/*
 * Starts the application on a device with a gyroscope, or when that check is overridden. It
 * publishes the scene's persistent managers and the player through Global, builds the option,
 * record, progress and level managers, prepares the player camera and UI, then loads the
 * disclaimer scene. The order matters: Global must be filled before the bootstrap driver
 * subscribes to the transition controller and before the UI reads the atlas, and options must
 * exist before quality and XR mode are applied. Without a gyroscope, the success UI is destroyed,
 * the error UI is shown and nothing is booted.
 */
using UnityEngine;
using Runner.Engine;
using Runner.MyIO;
using Runner.PlayerManagement;
using Runner.UI;
using Runner.Media.Audio;
using Runner.MySystem.Booting;
using UnityEngine.U2D;

namespace Runner.MySystem
{
    public class ApplicationBootstrapper : Bootstrapper
    {
        public GameObject global;
        public BootstrapDriver bootstrapDriver;
        public TransitionController transitionController;
        public Stopwatch stopwatch;
        public QuitListener quitListener;
        public GraphicsManager graphicsManager;
        public CloudManager cloudManager;
        public MusicManager musicManager;
        public AmbienceManager ambienceManager;
        public AudioHelper audioHelper;
        public Player player;
        public SpriteAtlas uiAtlas;
        public bool overrideGyroCheck;
        public GameObject successParent;
        public GameObject errorParent;
        public float[] layerCullDistances;

        protected virtual void Awake()
        {
            if (SystemInfo.supportsGyroscope || overrideGyroCheck)
            {
                Boot();
            }
            else
            {
                DisplayNoGyro();
            }
        }

        private void DisplayNoGyro()
        {
            Destroy(successParent);
            errorParent.SetActive(true);
        }

        public override void Boot()
        {
            // Keeps the shared object alive across the Single-mode scene loads that every
            // transition uses.
            DontDestroyOnLoad(global);

            Cursor.visible = false;

            Global.bootstrapDriver = bootstrapDriver;
            Global.transitionController = transitionController;
            Global.quitListener = quitListener;
            Global.graphicsManager = graphicsManager;
            Global.cloudManager = cloudManager;
            Global.musicManager = musicManager;
            Global.ambienceManager = ambienceManager;
            Global.audioHelper = audioHelper;
            Global.mainPlayer = player;
            Global.uiAtlas = uiAtlas;
            Global.stopwatch = stopwatch;

            Global.optionsManager = new OptionsManager();
            Global.trackRecordManager = new TrackRecordManager(CONSTANT.COUNT_WORLD, CONSTANT.COUNT_STAGESPERWORLD);
            Global.progressManager = new ProgressManager(CONSTANT.COUNT_WORLD, CONSTANT.COUNT_STAGESPERWORLD);
            InitializeLevelManager();

            // This subscribes to Global.transitionController, so it must run after the assignments
            // above. From then on, every finished load boots the new scene's Bootstrapper,
            // starting with the disclaimer.
            bootstrapDriver.Initialize();
            quitListener.Initialize();

            LoadUI();

            // The per-layer cull distances come from the inspector. Spherical culling measures
            // them as distance from the camera rather than along its view axis.
            player.camera.layerCullDistances = layerCullDistances;
            player.camera.layerCullSpherical = true;
            // The view starts covered by a solid black tint.
            player.cameraTinter.SetColor(Color.black);
            player.cameraTinter.Show();
            Global.graphicsManager.SetQualityLevel(Global.optionsManager.Quality);
            XRManager.SetXRMode(Global.optionsManager.UseVRMode);

            Global.transitionController.Transition(CONSTANT.BUILDINDEX_DISCLAIMER);
        }

        /// <summary>
        /// Assigns consecutive build indices world by world, stage by stage: world 0 stage 0 gets
        /// 4, world 1 stage 0 gets 7, and world 8 stage 2 gets 30. The same instance is handed to
        /// both the transition controller and Global.
        /// </summary>
        private void InitializeLevelManager()
        {
            int buildIndex = CONSTANT.BUILDINDEX_BASE_LEVEL;
            LevelManager levelManager = new LevelManager(CONSTANT.COUNT_WORLD);
            for (int i = 0; i < CONSTANT.COUNT_WORLD; i++)
            {
                for (int j = 0; j < CONSTANT.COUNT_STAGESPERWORLD; j++)
                {
                    levelManager.Add(i, j, buildIndex++);
                }
            }
            transitionController.levelManager = levelManager;
            Global.levelManager = levelManager;
        }

        private void LoadUI()
        {
            Reticle reticle = player.reticleRaycaster.reticle;
            reticle.reticleImage.sprite = Global.uiAtlas.GetSprite("Reticle");
            reticle.barImage.sprite = Global.uiAtlas.GetSprite("Progress (Bar)");
            reticle.HideProgressBar();

            Phone phone = player.phone;
            phone.logoImage.sprite = Global.uiAtlas.GetSprite("Logo");
            phone.diamondImage.sprite = Global.uiAtlas.GetSprite("Diamond");
            phone.flagImage.sprite = Global.uiAtlas.GetSprite("Flag");
            phone.trophyImage.sprite = Global.uiAtlas.GetSprite("Trophy");
        }
    }
}
