/// <summary>
/// The game events raised and subscribed through EventsManager.
/// </summary>
public enum EventLogic
{
	Speed,
	Steer,
	Fire,
	ZoomBtn,
	RepairHull,
	RepairSails,
	SpeedBuff,
	StartBattle,
	InMenu,
	NewLevel,
	CollectReward,
	DefeatBattleResult,
	ExitFromBattle,
	ExitFromBattleByGameClose,
	ExitFromStuckRoom,
	TutorArea,
	TutorialSkip,
	TutorialNext,
	UpStaff,
	SkipStaff,
	UpgradeTimeEnd,
	UpgradeShip,
	BuyShip,
	BuyShipPremium,
	ClickShip,
	PlayerStatsUpdate,
	UpdateAcc,
}
