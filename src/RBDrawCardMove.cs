using UnityEngine;

/// <summary>
/// Base for moves that add a drawn action card to the hand.
/// </summary>
public abstract class RBDrawCardMove: RBMove 
{
	public RBDrawCardMove(RBPlayerController _player, int _energyCost, float _weighting = 1f)
		:base (_player, _energyCost, _weighting)
	{
		chainMoveType = ChainMoveType.InvalidAndIgnore;
	}
    
	public override string DebugInfo 
	{
		get 
		{
			return "DRAW CARD - Weight: " + weight;
		}
	}

	/// <summary>
	/// Subclasses call DispatchOnEnd after this, so the end is dispatched once per draw.
	/// </summary>
	protected void AddActionCardToHand(RBActionCard actionCard, int moveCost)
	{
        player.model.hand.AddCard(actionCard, moveCost);

		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.DrawToken,
			MonoSingleton<AudioDatabase>.Instance.DrawTokenLevel);
	}
}
