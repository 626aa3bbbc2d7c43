/// <summary>
/// Supplies the named fuzzy set families used to score circuit value, slot value, health, fuel
/// gain, fuel wastage and attack differential. Each family is built on first access and cached in a
/// static field, so every caller shares one instance. Each family maps labels such as "veryLow" to
/// "veryHigh" to membership functions. Callers look sets up by these exact strings, as
/// FuzzyGameState does with "veryLow" and "low", so renaming a label breaks those lookups.
/// </summary>
public class RobotFuzzyFunctions
{
    public static FuzzySets CircuitValue
    {
        get
        {
            if (_CircuitValue == null)
            {
                _CircuitValue = new FuzzySets();
                // The argument ranges of neighbouring sets overlap: low spans 1 to 5 and medium
                // spans 3 to 7. A value between 3 and 5 therefore lies in both ranges.
                _CircuitValue.MembershipFunctions.Add("veryLow",  new FuzzyReverseGrade(min: 1, 2));
                _CircuitValue.MembershipFunctions.Add("low",      new FuzzyTrapezoid(1, 2, 4, 5));
                _CircuitValue.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(3, 4, 6, 7));
                _CircuitValue.MembershipFunctions.Add("high",     new FuzzyTrapezoid(5, 6, 8, 9));
                _CircuitValue.MembershipFunctions.Add("veryHigh", new FuzzyGrade(8, 9));
            }

            return _CircuitValue;
        }
    }

    public static FuzzySets SlotValue
    {
        get
        {
            if (_SlotValue == null)
            {
                _SlotValue = new FuzzySets();
                // Defines only low, medium and high, with no veryLow or veryHigh label.
                _SlotValue.MembershipFunctions.Add("low",    new FuzzyReverseGrade(min: 1, 3));
                _SlotValue.MembershipFunctions.Add("medium", new FuzzyTrapezoid(1, 2, 3, 4));
                _SlotValue.MembershipFunctions.Add("high",   new FuzzyGrade(2, 4));
            }

            return _SlotValue;
        }
    }

    static FuzzySets _CircuitValue;
    static FuzzySets _SlotValue;

    public static FuzzySets Health
    {
        get
        {
            if (_Health == null)
            {
                _Health = new FuzzySets();

                // Health breakpoints span 1 to 20 with overlapping neighbours.
                // RobotMapFuzzyFunctions keeps a separate copy with the same numbers.
                _Health.MembershipFunctions.Add("veryLow",  new FuzzyReverseGrade(min: 1, 4));
                _Health.MembershipFunctions.Add("low",      new FuzzyTrapezoid(2, 4, 6, 8));
                _Health.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(6, 8, 12, 14));
                _Health.MembershipFunctions.Add("high",     new FuzzyTrapezoid(12, 14, 16, 18));
                _Health.MembershipFunctions.Add("veryHigh", new FuzzyGrade(16, max: 20));
            }

            return _Health;
        }
    }

    static FuzzySets _Health;

    public static FuzzySets FuelGain
    {
        get
        {
            if (_FuelGain == null)
            {
                _FuelGain = new FuzzySets();
                // FuzzyMoveState asks for membership within high to veryHigh, which together cover
                // gains from 2 to 7.
                _FuelGain.MembershipFunctions.Add("low",      new FuzzyReverseGrade(min: 1, 3));
                _FuelGain.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(1, 2, 3, 4));
                _FuelGain.MembershipFunctions.Add("high",     new FuzzyTrapezoid(2, 4, 5, 7));
                _FuelGain.MembershipFunctions.Add("veryHigh", new FuzzyGrade(5, max: 7));
            }

            return _FuelGain;
        }
    }

    public static FuzzySets FuelWastage
    {
        get
        {
            if (_FuelWastage == null)
            {
                _FuelWastage = new FuzzySets();
                // Wastage starts at 0 rather than 1 and uses fractional breakpoints. Medium covers
                // 1.5 to 3.5, meeting low and high at their edges.
                _FuelWastage.MembershipFunctions.Add("low",    new FuzzyReverseGrade(min: 0, 1.5f));
                _FuelWastage.MembershipFunctions.Add("medium", new FuzzyTrapezoid(1.5f, 2, 3, 3.5f));
                _FuelWastage.MembershipFunctions.Add("high",   new FuzzyGrade(3.5f, 5));
            }

            return _FuelWastage;
        }
    }

    static FuzzySets _FuelGain;
    static FuzzySets _FuelWastage;

    public static FuzzySets AttackDifferential
    {
        get
        {
            if (_AttackDifferential == null)
            {
                _AttackDifferential = new FuzzySets();
                // Uses the same breakpoints as CircuitValue. FuzzyGameState reads only the veryLow
                // set here and inverts it.
                _AttackDifferential.MembershipFunctions.Add("veryLow",  new FuzzyReverseGrade(min: 1, 2));
                _AttackDifferential.MembershipFunctions.Add("low",      new FuzzyTrapezoid(1, 2, 4, 5));
                _AttackDifferential.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(3, 4, 6, 7));
                _AttackDifferential.MembershipFunctions.Add("high",     new FuzzyTrapezoid(5, 6, 8, 9));
                _AttackDifferential.MembershipFunctions.Add("veryHigh", new FuzzyGrade(8, 9));
            }

            return _AttackDifferential;
        }
    }

    static FuzzySets _AttackDifferential;
}
