/// <summary>
/// Identifies each menu, from the title menu through the multiplayer and invitation menus.
/// </summary>
public enum MenuId
{
	TitleMenu,
	TournamentSelectMenu,
	QuickBattleSelectMenu,
	RobotSelectMenu,
	MPLocal,
	MPOnline,
	MPInvitation,
	PressA
}
