/*
 * Static registry of shared game managers, helpers, the main player and the UI sprite atlas,
 * reachable from any script without a lookup. Each field holds its default value until it is
 * assigned. Anything that reads a field before assignment gets that default instead of the object.
 */
using Runner;
using UnityEngine.U2D;
using Runner.Media.Audio;
using Runner.MyIO;
using Runner.MySystem;
using Runner.PlayerManagement;
using Runner.Engine;

namespace Runner
{
	public static class Global
	{
		public static LevelManager levelManager;
		public static MySystem.Booting.BootstrapDriver bootstrapDriver;
		public static TransitionController transitionController;
		public static GraphicsManager graphicsManager;
		public static QuitListener quitListener;
		public static CloudManager cloudManager;
		public static MusicManager musicManager;
		public static AmbienceManager ambienceManager;
		public static SpriteAtlas uiAtlas;
		public static Player mainPlayer;
		public static Stopwatch stopwatch;
		public static AudioHelper audioHelper;
		public static OptionsManager optionsManager;
		public static TrackRecordManager trackRecordManager;
		public static ProgressManager progressManager;
		public static ReferenceFrame referenceFrame;
	}
}
