namespace CardGame
{
	///<summary>Provides reference to the team that the player is a part of.</summary>
	public class CardGameTeam
	{
		/// <summary>
		/// Every team starts with this placeholder name until it is set.
		/// </summary>
		public string teamName = "Default Team Name";
	}
}
