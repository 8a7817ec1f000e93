/*
 * Shared enumerations for the game: arrow move directions, score posting status, message box
 * outcomes, room kinds, target types, game states and menu identifiers.
 */
using UnityEngine;

public enum ArrowMoveDirection
{
	Left,
	Right,
	Up,
	Down,
}

public enum FbScorePostStatus
{
	Posting,
	PostFailed,
	PostDone,
}

public enum MessageBoxEvent
{
	None,
	Success,
	Failed,
	GameOver,
}

public enum RoomType
{
	WaitingRoom,
	Reception,
	BrimStone,
	Styx,
	DevilPoke,
	SalesmanSpruiker,
	SoulGrind,
	AbyssView,
	PlanarDrop,
	LifeViewer,
	GuestbookSigning,
	CharonsToll,
	SecurityCheckpoint,
	HeavenlyChoir,
	SpaTreatment,
	StairwayToHeaven,
	LovedOnes,
	PuppyRoom,
}

public enum TargetType
{
	PointReach,
	TimeLimit,
}

public enum eGameState
{
	NotStarted,
	Running,
	Paused,
	PlacingRoom,
	Won,
	Lost,
	Aborted,
}

public enum eMenuId
{
	Title,
	Main,
	Tasks,
	Options,
	CoWorkersBragging,
	LeaveOffice,
	GamePlay,
	GameLoader,
}

/// <summary>
/// eTargetType holds only Points, while TargetType above has both point and time limit targets.
/// </summary>
public enum eTargetType
{
	Points,
}
