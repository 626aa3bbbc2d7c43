/*
 * Specializes the circuit layout for defence. The constructor fixes the circuit type to Defence.
 * Each slot fill first runs the base recount and then plays a defence audio cue.
 */
using CardGame;

public class RBDefenceCircuitLayout : RBCircuitLayout {
    public RBDefenceCircuitLayout(RBRobot robot) : base(robot, CircuitType.Defence) { }

    protected override void OnSlotFilled(ISlottable newSlottable, bool isShortCircuit) {
        base.OnSlotFilled(newSlottable, isShortCircuit);
                
        // Short-circuit fills make no sound. Otherwise IsComplete, read after the base recount,
        // selects the completion cue over the fuel cue.
        if (!isShortCircuit) {
            if (IsComplete) {
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.CompleteDefence, MonoSingleton<AudioDatabase>.Instance.CompleteDefenceLevel);
            } else {
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FuelDefence, MonoSingleton<AudioDatabase>.Instance.FuelDefenceLevel);
            }
        }
    }
}
