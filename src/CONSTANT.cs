/*
 * Holds the game's shared constants: scene build indices, world and stage counts, movement
 * tunings, physics layer numbers and surface tags. The fixed scenes sit at build indices 0 to 3.
 * Playable stages start at BUILDINDEX_BASE_LEVEL.
 */
using UnityEngine;

public class CONSTANT
{
    public const int BUILDINDEX_BOOTSTRAPPER = 0;
    public const int BUILDINDEX_DISCLAIMER = 1;
    public const int BUILDINDEX_MAINMENU = 2;
    public const int BUILDINDEX_CREDITS = 3;
    public const int BUILDINDEX_LEVELEDITOR = -1;
    /// <summary>
    /// Stage scenes are numbered one after another from here: 9 worlds of 3 stages fill build
    /// indices 4 through 30.
    /// </summary>
    public const int BUILDINDEX_BASE_LEVEL = 4;

    public const int COUNT_WORLD = 9;
    public const int COUNT_STAGESPERWORLD = 3;
    /// <summary>
    /// Integer division gives 3, so worlds 0–2, 3–5 and 6–8 each form one group of three.
    /// </summary>
    public const int COUNT_WORLDSPERLAND = COUNT_WORLD / 3;

    public const float LENGTH_HANDLER_CIRCLE = 0.5522848f;
    public const float LENGTH_HEIGHT_JUMP = 1f;
    public const float LENGTH_HEIGHT_JUMP_PUSHOFF = 1.33f;

    public const float SCALAR_ACCELERATION_GROUNDED = 0.25f;
    public const float SCALAR_ACCELERATION_FINISHED = 0.5f;
    public const float SCALAR_SPEED_GROUNDED = 12;
    public const float SCALAR_SPEED_MANTLED = 12;
    public const float SCALAR_SPEED_PUSHOFF = 16;
    public const float SCALAR_FRAMERATE_TARGET = 1f/60f;

    /// <summary>
    /// These layer numbers are read once, when the class is first used. NameToLayer returns -1 for
    /// a layer name the project does not define.
    /// </summary>
    public static readonly int LAYER_SOLID_STICKY = LayerMask.NameToLayer("Solid/Sticky");
    public static readonly int LAYER_SOLID_DEFAULT = LayerMask.NameToLayer("Solid/Default");
    public static readonly int LAYER_SOLID_OBSTACLE = LayerMask.NameToLayer("Solid/Obstacle");
    public static readonly int LAYER_IGNORE_COLLISIONS = LayerMask.NameToLayer("Ignore Raycast");
    public static readonly int LAYER_TRIGGER = LayerMask.NameToLayer("Trigger");
    public static readonly int LAYER_UI = LayerMask.NameToLayer("UI");
    public static readonly int LAYER_IGNORE_UI = LayerMask.NameToLayer("Ignore Raycast");
    public static readonly int LAYER_PLAYER = LayerMask.NameToLayer("Player");

    public const string TAG_OBSTACLE_CONCRETE = "Obstacle/Concrete";
    public const string TAG_OBSTACLE_FOLIAGE = "Obstacle/Foliage";
    public const string TAG_OBSTACLE_METAL = "Obstacle/Metal";
    public const string TAG_OBSTACLE_GLASS = "Obstacle/Glass";
}
