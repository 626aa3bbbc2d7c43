/// <summary>
/// Tracks whose turn it is as an index into the game's user list. UpdateTurn steps forward with
/// wrap-around, skipping dead robots, and needs at least one living robot to stop. PrevTurnUser and
/// NextTurnUser look one step either side with wrap-around and do not skip the dead. IsLastTurn and
/// IsCurrentRobotLastNonAIUserRobotAlive compare the index with the highest living (non-AI) index,
/// scanning down to index 1 and returning 0 if none matches. SetTemporaryTurn saves the index and
/// jumps to the given user, returning false if the user is absent; EndTemporaryTurn restores the
/// saved index once and resets the -1 marker.
/// </summary>
public class RMTurnManager
{
    private Game game;
    public int currentTurnIndex { get; private set; }

	private int storeTurnIndex = -1;

    public RMTurnManager(Game game, int turnIndex)
    {
        this.game = game;
        this.currentTurnIndex = turnIndex;
    }

    public void UpdateTurn()
    {
        do
        {
            currentTurnIndex = (currentTurnIndex + 1) % this.game.userList.Count;
        }
        while (CurrentUser.Robot.isDead);
    }

    public RUser PrevTurnUser
    {
        get
        {
            var prevTurnIndex = currentTurnIndex - 1;
            if (prevTurnIndex < 0)
            {
                prevTurnIndex = this.game.userList.Count - 1;
            }
            return this.game.userList[prevTurnIndex];
        }
    }

    public RUser CurrentUser { get { return this.game.userList[currentTurnIndex]; } }

    public RUser NextTurnUser
    {
        get
        {
            int nextTurnIndex = (currentTurnIndex + 1) % this.game.userList.Count;
            return this.game.userList[nextTurnIndex];
        }
    }
	
	/// <summary>
	/// Returns true if current turn is last Alive User
	/// </summary>
	/// <value><c>true</c> if is last turn; otherwise, <c>false</c>.</value>
	public bool IsLastTurn
	{
		get
		{
			return currentTurnIndex == RetrieveLastUserAliveIndex();
		}
	}

	private int RetrieveLastUserAliveIndex()
	{
		for (int i = this.game.userList.Count - 1; i > 0; i--)
		{
			var curUser = this.game.userList[i];
			if (curUser.Robot.isDead == false)
			{
				return i;
			}
		}
		return 0;
	}

	private int RetrieveLastNonAIUserAliveIndex()
	{
		for (int i = this.game.userList.Count - 1; i > 0; i--)
		{
			var curUser = this.game.userList[i];
			if (curUser.Robot.isDead == false && curUser.IsAI == false)
			{
				return i;
			}
		}
		return 0;
	}

	public bool IsCurrentRobotLastNonAIUserRobotAlive()
	{
		return currentTurnIndex == RetrieveLastNonAIUserAliveIndex();
	}

	/// <summary>
	/// Sets Current as temp.
	/// </summary>
	/// <returns><c>true</c>, if temporary turn was set, <c>false</c> otherwise.</returns>
	/// <param name="tempUser">Temp user.</param>
	public bool SetTemporaryTurn(RUser tempUser)
	{
		storeTurnIndex = currentTurnIndex;

		for (int i = 0; i < this.game.userList.Count; i++)
		{
			var curUser = this.game.userList[i];
			if (curUser == tempUser)
			{
				currentTurnIndex = i;

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Ends the temporary turn.
	/// </summary>
	public void EndTemporaryTurn()
	{
		if (storeTurnIndex != -1)
		{
			currentTurnIndex = storeTurnIndex;
			storeTurnIndex = -1;
		}
	}
}
