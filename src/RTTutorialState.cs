/*
 * Enters the tutorial: tells the title menu state to reopen at tournament selection, then loads
 * the tutorial map with Franklin; LoadMap picks a cut scene or the map by tournament index.
 */
using UnityEngine;

public class RTTutorialState : RTState
{
    public RTTutorialState()
    {
    }

    public override void Enter()
    {
        base.Enter();

        RTitleMenuState titleState = (RTitleMenuState)context.scene.game.StateMachine.GetState("RTitleMenuState");
        titleState.startFromMenuId = MenuId.TournamentSelectMenu;

        var character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(CharacterId.Franklin);
        LoadMap(character, MapProperties.TutorialMapProperties);
    }
}
