/// <summary>
/// Three float-to-float evaluations of a value: result, above and below.
/// </summary>
public interface IMembershipFunction{
	float result( float value );
	float isAbove( float value );
	float isBelow( float value );
}
