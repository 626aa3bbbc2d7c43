/*
 * Gives a typed view of the base card game manager's players as RBRobot objects, with filtered
 * lists of alive, AI and non-AI robots and lookups for an opponent, a user's robot, the winner and
 * the losers. Each list property builds a new list on every read, so callers may change the result
 * freely, but each read costs a pass over all players.
 */
using UnityEngine;
using System.Collections.Generic;
using CardGame;
using System.Linq;

public class RBPlayerManager : CardGamePlayerManager
{
	public List <RBRobot> Players
    {
        get
        {
            // Cast throws InvalidCastException if any base player isn't an RBRobot.
            return players.Cast <RBRobot>().ToList();
        }
    }
    
	public RBRobot ActivePlayer
    {
        get
        {
            return base.ActivePlayer as RBRobot;
        }

        set
        {
            // The setter writes the base field directly, while the getter reads through
            // base.ActivePlayer and yields null when that player isn't an RBRobot.
            activePlayer = value;
        }
    }
    
	public List <RBRobot> AlivePlayers
    {
        get
        {
            List <RBRobot> players = Players;
            List <RBRobot> alivePlayers = new List <RBRobot>(); 
            
            for (int i = 0; i < players.Count; i++)
            {
                // Uses the robot's Alive flag, whereas winner and losers test robot.Health.
                if (players[i].Alive)
                {
                    alivePlayers.Add(players[i]);
                }
            }

            return alivePlayers;
        }
    }
    
	public List <RBRobot> AIPlayers
    {
        get
        {
            List <RBRobot> players = Players;
            List <RBRobot> AIPlayers = new List <RBRobot>(); 
            
            for(int i = 0; i < players.Count; i++)
            {
                if (players[i].robot.isAI)
                {
                    AIPlayers.Add(players[i]);
                }
            }

            return AIPlayers;
        }
    }

    public List<RBRobot> nonAIPlayers
    {
        get
        {
            List<RBRobot> players = Players;
            List<RBRobot> nonAIPlayers = new List<RBRobot>();

            for (int i = 0; i < players.Count; i++)
            {
                if (!players[i].robot.isAI)
                {
                    nonAIPlayers.Add(players[i]);
                }
            }

            return nonAIPlayers;
        }
    }

    public RBRobot RetrieveOpponent(RBRobot robot)
	{
		// Returns the first player that isn't the given robot, which is the opponent in a
		// two-player game, or null if there is none.
		foreach (RBRobot player in Players)
		{
			if (player != robot)
			{
				return player;
			}
		}

		return null;
	}

    public RBRobot RetrieveRobotByUser(RUser user)
    {
        foreach(RBRobot player in Players)
        {
            // Returns the first player whose robot equals the user's Robot, or null when no player
            // matches.
            if(user.Robot == player.robot)
            {
                return player;
            }
        }

        return null;
    }

    public RBRobot winner
    {
        get
        {
            // Fallback when nobody has health left; this throws ArgumentOutOfRangeException if
            // there are no players.
            RBRobot winner = Players[0];

            // Returns the first player in list order with Health above zero; each Players access
            // here builds a fresh list.
            for (int i = 0; i < Players.Count; i++)
            {
                RBRobot player = Players[i];
                
                if (player.robot.Health > 0)
                {
                    return player;
                }
            }
            
            return winner;
        }
    }

    public List <RBRobot> losers
    {
        get
        {
            var loserList = new List<RBRobot>();
            
            for (int i = 0; i < Players.Count; i++)
            {
                RBRobot player = Players[i];
                
                // Health at zero or below, the exact opposite of winner's test, so every player is
                // either a winner candidate or a loser.
                if (player.robot.Health <= 0)
                {
                    loserList.Add(player);
                }
            }

            return loserList;
        }
    }
}
