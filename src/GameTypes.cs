/// <summary>
/// ゲームの状態
/// </summary>
public enum GameStatus
{
	Init,
	Play,
	Pause,
	Result,
	AdsReady,
}

/// <summary>
/// ゲーム状態の更新を受け取る
/// </summary>
public interface IGameStatusHandler
{
	void OnUpdateGameStatus(GameStatus status);
}

/// <summary>
/// 迷路の面
/// </summary>
public enum MazeSurface
{
	Top,
	Bottom,
	Front,
	Back,
	Right,
	Left,
}

/// <summary>
/// 操作方向
/// </summary>
public enum ControlDirection
{
	None,
	Forward,
	Back,
	Right,
	Left,
}

/// <summary>
/// None is first, so a player stays frozen until Init.
/// </summary>
public enum PlayerStatus
{
	None,
	Init,
	Idle,
	Walk,
	Clear,
}

/// <summary>
/// 星の状態
/// </summary>
public enum StarStatus
{
	Init,
	Fadein,
	Fadeout,
	Result,
}

/// <summary>
/// ポップアップの状態
/// </summary>
public enum PopupStatus
{
	IN,
	OUT,
}

/// <summary>
/// ポップアップの位置
/// </summary>
public enum PopupPositionType
{
	TOP,
	BOTTOM,
	NONE,
}

/// <summary>
/// None is first: any other type has no part.
/// </summary>
public enum TutorialType
{
	None,
	SingleTap,
	Goal,
	Stairs,
	DoubleTap,
}

/// <summary>
/// 吹き出しの表示
/// </summary>
public enum BalloonShowType
{
	Arrow,
	Check,
}

/// <summary>
/// モード画面の状態
/// </summary>
public enum ModeStatus
{
	Top,
	Mode,
	Detail,
}

/// <summary>
/// ヒントの表示部分
/// </summary>
public interface IHintPartControl
{
	void Show(float delay);
}

/// <summary>
/// チュートリアルの制御
/// </summary>
public interface iTutorialControl
{
	void Show();
	void Hide();
	void Complete(bool isShowBalloon);
	void Resume();
	void Pause();
}
