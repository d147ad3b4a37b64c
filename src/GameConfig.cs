/*
 * Holds the game's tuning constants: run speeds, jump, gravity and stumble values, lane geometry,
 * tile pool names, track bend values, environment texture paths, starting currency and backend
 * settings. Every member is const, so each value is compiled into the code that uses it, and
 * changing one means rebuilding those callers. The struct has no instance state. The delegate
 * declared beside it takes no arguments and returns nothing.
 */
using UnityEngine;

public delegate void EndTutorialHandler();
public struct GameConfig {
    public const float sMaxSpeed = 28.0f;
    public const float sBaseSpeedIncrease = 0.045f;
    public const float sStartSpeed = 13.4f;
    public const float sMaxPowerupSpeed = 40.0f;
    public const float sStumbleHeight = 0.35f;
    public const float sJumpForce = 9.5f;
    public const float sPlayerLaneSwitchSpeed = 6.0f;
    public const float sGravity = 22.0f;
    public const float sStumbleDuration = 5.0f;
    public const float slidingDuration = 0.7f;
    public const float sMaxFallSpeed = -25.0f;
    public const float sFootballThrowPreDelay = 0.6f;
    /// <summary>
    /// Declared as float though written as the whole number 120, so any code using it gets 120.0f.
    /// </summary>
    public const float sInvulnerabilityTileCooldown = 120;
    public const string sGround = "groundCollider";
    public const float sStumbleCooldown = 0.2f;
    public const float sIntroShadowFadeDuration = 3.0f;
    public const float sContinueTimer = 6.0f;       // How long is the "Do you want to continue Screen"
    //game
    public const string sDefaultJerseyName = "RUSHER";
    public const float coinHeight = 0.6f;
    /// <summary>
    /// An int, unlike the neighbouring distances, so any comparison against a float distance
    /// promotes it to 10.0f.
    /// </summary>
    public const int magnetRange = 10;
    public const float sLaneWidth = 2.8f;
    public const float sTileCleanupPosZ = -20.0f;
    /// <summary>
    /// With sMinLaneShift this bounds lane shift symmetrically, from -3 to 3, which is seven
    /// possible values including zero.
    /// </summary>
    public const int sMaxLaneShift = 3;
    public const int sMinLaneShift = -3;
    public const float sTileSetTimer = 50.0f;  // Min time between tiletype transitions (from Tunnel->Open, etc)
    public const float sLaneShiftTimer = 28.0f; // Min time between lane changes.
    public const string sTilePoolName = "tilePool";
    public const string sTileTransitionPoolName = "tileTransitionPool";
    public const string sTempItemName = "tempItems";

    //level design
    public const float sStartDist = 0.0f;

    public const float sBendLfRt = -0.001f;
    public const float sBendUpDn = -0.0012f;
    public const float sPinchAmount = 0.0001f;
    public const float sPinchStart = 0f;

    // Environment
    public const string sDiffEnv = "Textures/Cubemaps/DiffuseEnv";
    public const string sSpecEnv = "Textures/Cubemaps/SpecularEnv";
    public const float sDiffEnvBrightness = 2.0f;
    public const float sSpecEnvBrightness = .5f;

    // Only useful for tutorial reset.
    public const int sStartingCoins = 1000;
    public const int sStartingStars = 5;

    // Sollevia
    public const string sServerHostType = "live"; //or "dev"
    public const string SOLLEVIA_APPLICATION_ID = "YOUR_APPLICATION_ID";
    public const string SOLLEVIA_REST_API_KEY = "YOUR_REST_API_KEY";
    public const string SOLLEVIA_CLIENT_HASH = "YOUR_CLIENT_HASH";
    public const string SOLLEVIA_HOST_DEV = "dev.game-backend.example";
    public const string SOLLEVIA_HOST_LIVE = "live.game-backend.example";
    public const string SOLLEVIA_BASE_PUBLIC_API = "http://live.game-backend.example/run-PC/runapp/v01/post";
    /// <summary>
    /// Seconds in one day: 24 × 60 × 60 = 86400.
    /// </summary>
    public const int SOLLEVIA_LIVE_DAY_LENGTH = 24 * 60 * 60;
    /// <summary>
    /// Seconds in a test day, so a counter built on it rolls over every two minutes instead of
    /// every 86400 seconds.
    /// </summary>
    public const int SOLLEVIA_DEV_DAY_LENGTH = 120; //2 minutes, for quick testing;
    /// <summary>
    /// Points at the live length. Swapping in the dev constant makes every use of the day length
    /// run on 120-second days without touching any other code.
    /// </summary>
    public const int SOLLEVIA_DAY_LENGTH = SOLLEVIA_LIVE_DAY_LENGTH;
}
