/*
 * Specializes the circuit layout for attack. The constructor fixes the circuit type to Attack.
 * Each slot fill first runs the base recount and then plays an audio cue.
 */
using CardGame;
public class RBAttackCircuitLayout : RBCircuitLayout {
    public RBAttackCircuitLayout(RBRobot robot) : base(robot, CircuitType.Attack) { }

    protected override void OnSlotFilled(ISlottable newSlottable, bool isShortCircuit) {
        base.OnSlotFilled(newSlottable, isShortCircuit);

        // Short-circuit fills make no sound. Otherwise IsComplete, read after the base recount,
        // picks the completion cue over the fuel cue.
        if (!isShortCircuit) {
            if (IsComplete) {
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.CompleteAttack, MonoSingleton<AudioDatabase>.Instance.CompleteAttackLevel);
            } else {
                MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<AudioDatabase>.Instance.FuelAttack, MonoSingleton<AudioDatabase>.Instance.FuelAttackLevel);
            }
        }
    }
}
