/*
 * Holds app-wide constants: sound and BGM ids, save file settings, store and ad identifiers, tags,
 * a notification key, and analytics names and label formats.
 */
using UnityEngine;

/// <summary>
/// 定数
/// </summary>
public class Constants
{
	public enum SoundType {
		/// <summary>
		/// Values are set explicitly where the sequence jumps: Tap is 1, TutorialClear 2, GameClear
		/// 4 (no member has 3), Transition through Rotation are 5 to 9, and Hint1 to Hint5 are 101
		/// to 105.
		/// </summary>
		Tap = 1,
        TutorialClear,
        GameClear = 4,
        Transition,
        Close,
        Beep,
        Release,
        Rotation,
        Hint1 = 101,
        Hint2,
        Hint3,
        Hint4,
        Hint5,
	}

    public enum BgmType
    {
        Game = 1,
    }

    public const string CMM_VERSION = "1.0.1";

    // Data
    public const string DATA_FILE = "data.txt";
    public const string DATA_PASS = "YOUR_DATA_PASSWORD";

    // URL iOS
    public const string IOS_ID = "YOUR_IOS_APP_ID";
    public const string IOS_URL = "https://apps.example/cubicmaze-ios";
    /// <summary>
    /// The value ends with an id query key, so the app id is appended to it to form the full review
    /// address.
    /// </summary>
    public const string IOS_REVIEW_URL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";

    public const string IOS_ADS_VIDEO_FYBER_ID = "YOUR_IOS_FYBER_APP_ID";
    public const string IOS_ADS_VIDEO_FYBER_TOKEN = "YOUR_IOS_FYBER_SECURITY_TOKEN";

    // URL Android
    public const string AND_ID = "com.example.cubicMaze";
    public const string AND_URL = "https://apps.example/cubicmaze-android";
    public const string AND_REVIEW_URL = "market://details?id=";

    public const string AND_ADS_VIDEO_FYBER_ID = "YOUR_ANDROID_FYBER_APP_ID";
    public const string AND_ADS_VIDEO_FYBER_TOKEN = "YOUR_ANDROID_FYBER_SECURITY_TOKEN";

    // 他アプリ(DEV)
    public const string URL_FENMERIO_IOS = "itms-apps://itunes.com/apps/examplepublisher";
    public const string URL_FENMERIO_ANDROID = "market://search?q=pub:ExamplePublisher";
    public const string URL_PRIREREN_IOS = "https://partner.example/";
    public const string URL_PRIREREN_ANDROID = "https://partner.example/";

    // IAP
    public const string IAP_UPGRADE = "upgrade";

    // Tag
    public const string TAG_START = "Respawn";
    public const string TAG_GOAL = "Finish";

    /// <summary>
    /// Player and GameController, like Respawn and Finish above, are Unity's built-in tags; Maze is
    /// not, and it must exist in the project's tag list.
    /// </summary>
    public const string TAG_PLAYER = "Player";
    public const string TAG_MAZE = "Maze";
    public const string TAG_GAME_CONTROL = "GameController";

    // NTF key
    public const string NTF_UPDATE_GAME_STATUS = "UpdateGameStatus";

    public enum NtfUpdateGameStatusOp {
        Status = 1,
    }

    // Analytics設定
    // ---
    public static string ANA_VIEW_TOP = "TopView";
    /// <summary>
    /// These analytics names are static fields, not const, so code can reassign them at run time.
    /// </summary>
    public static string ANA_VIEW_MODE = "ModeView";
    public static string ANA_VIEW_GAME = "GameView";
    public static string ANA_VIEW_RESULT = "ResultView";

    public static string ANA_SHARE_CAT = "Share";
	public static string ANA_SHARE_ACT_CLICK = "Click";
	public static string ANA_SHARE_LBL_SNS = "Sns";

    public static string ANA_PURCHASE_CAT = "Purchase";
    public static string ANA_PURCHASE_ACT_COMP = "Complete";
    public static string ANA_PURCHASE_LBL_UPGRADE = "Upgrade";
    public static int ANA_PURCHASE_VAL_UPGRADE = 1;

    public static string ANA_REWARD_CAT = "Reward";
    public static string ANA_REWARD_ACT_COMP = "Complete";
    /// <summary>
    /// Three zero-padded numbers: for example, 1, 2 and 3 give "01-02-03".
    /// </summary>
    public static string ANA_REWARD_LBL_STAGE = "{0:00}-{1:00}-{2:00}";
    public static int ANA_REWARD_VAL_STAGE = 1;

    public static string ANA_STAGE_CAT = "Stage";
    public static string ANA_STAGE_ACT_CLEAR = "Clear";
    /// <summary>
    /// Two-number form of the same pattern: 3 and 12 give "03-12".
    /// </summary>
    public static string ANA_STAGE_LBL_STAGE = "{0:00}-{1:00}";
    public static int ANA_STAGE_VAL_STAGE = 1;
}
