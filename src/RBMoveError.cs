/// <summary>
/// Holds a move's error text key, its priority, and the arguments used to format it.
/// </summary>
public class RBMoveError
{
	public string errorText;
	public int priority;
	public object[] args;
	public RBMoveError(int priority, string errorTextKey, params object[] args)
	{
		this.errorText = errorTextKey;
		this.priority = priority;
		this.args = args;
	}
}
