/*
 * Holds one battle's map, location and participants, and picks the attacker and defender from the
 * turn order, falling back to the user list while no turn order exists. Tutorial tournaments
 * reverse the first two seats.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class BattleConfig
{
    public     HexMapId mapId;
    public     LocationType location;
    public     List<RUser>  userList  = new List<RUser>();
    public     List<RUser>  turnOrder = new List<RUser>();

    public RUser attacker
    {
        get
        {
            // In tutorial battles the second seat attacks. This branch does not check Count, so
            // turnOrder must already hold two users.
            if ( PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial )
            {
                return turnOrder[ 1 ];
            }

            if ( turnOrder.Count > 0 )
            {
                return turnOrder[ 0 ];
            }

            // With an empty turnOrder, userList order decides the seats; defender needs two users
            // there.
            return userList[ 0 ];
        }
    }

    public RUser defender
    {
        get
        {
            if ( PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.IsTutorial )
            {
                Debug.Log( "this is possibly where T0 crash issue is happening Apr 2017: turnOrder = "  + turnOrder + ", turnOrder [0] = " + turnOrder[ 0 ]);
                return turnOrder[ 0 ];
            }

            // Reads index 1 after checking only Count > 0, so a turn order with a single user
            // cannot supply a defender.
            if ( turnOrder.Count > 0 )
            {
                return turnOrder[ 1 ];
            }

            return userList[ 1 ];
        }
    }
}
