/// <summary>
/// A state whose context is an RTModel, run by a StateMachineRTModel.
/// </summary>
public abstract class StateRTModel : State<RTModel>
{
	/// <summary>
	/// Whether the scene must watch player 2's pad for disconnection while this state is current.
	/// </summary>
	public virtual bool RequiresSecondController
	{
		get { return false; }
	}
}
