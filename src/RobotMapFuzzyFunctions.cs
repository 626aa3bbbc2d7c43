/// <summary>
/// Supplies cached fuzzy set families for map-level decisions, scoring health, wealth, hex safety
/// and number of enemies, each built on first access and shared through static fields.
/// </summary>
public class RobotMapFuzzyFunctions
{
    public static FuzzySets Health
    {
        get
        {
            if (_Health == null)
            {
                _Health = new FuzzySets();

                // Same breakpoints as the battle Health sets. The two are separate objects, so
                // editing one does not change the other.
                _Health.MembershipFunctions.Add("veryLow",  new FuzzyReverseGrade(min: 1, 4));
                _Health.MembershipFunctions.Add("low",      new FuzzyTrapezoid(2, 4, 6, 8));
                _Health.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(6, 8, 12, 14));
                _Health.MembershipFunctions.Add("high",     new FuzzyTrapezoid(12, 14, 16, 18));
                _Health.MembershipFunctions.Add("veryHigh", new FuzzyGrade(16, max: 20));
            }

            return _Health;
        }
    }

    public static FuzzySets Wealth
    {
        get
        {
            if (_Wealth == null)
            {
                _Wealth = new FuzzySets();

                // Wealth breakpoints are written in health points and scaled by
                // RBGameProperties.HealthPointCost. HealthPointCost is read only when the set is
                // first built, so a later change to it does not reach these sets.
                _Wealth.MembershipFunctions.Add("veryLow",  new FuzzyReverseGrade(min: 0, 1) * RBGameProperties.HealthPointCost);
                _Wealth.MembershipFunctions.Add("low",      new FuzzyTrapezoid(.5f, 1.5f, 2, 3) * RBGameProperties.HealthPointCost);
                _Wealth.MembershipFunctions.Add("medium",   new FuzzyTrapezoid(2, 4, 6, 8) * RBGameProperties.HealthPointCost);
                _Wealth.MembershipFunctions.Add("high",     new FuzzyTrapezoid(7, 8, 9, 10) * RBGameProperties.HealthPointCost);
                _Wealth.MembershipFunctions.Add("veryHigh", new FuzzyGrade(9, max: 10) * RBGameProperties.HealthPointCost);
            }

            return _Wealth;
        }
    }

    public static FuzzySets HexSafety
    {
        get
        {
            if (_HexSafety == null)
            {
                _HexSafety = new FuzzySets();
                // Safety bands run 1 to 2 for low, 2 to 5 for medium and 5 to 6 for high. Low and
                // medium meet at 2, and medium and high meet at 5.
                _HexSafety.MembershipFunctions.Add("low",    new FuzzyReverseGrade(min: 1, 2));
                _HexSafety.MembershipFunctions.Add("medium", new FuzzyTrapezoid(2, 3, 4, 5));
                _HexSafety.MembershipFunctions.Add("high",   new FuzzyGrade(5, 6));
            }

            return _HexSafety;
        }
    }

    public static FuzzySets NumberOfEnemies
    {
        get
        {
            if (_NumberOfEnemies == null)
            {
                _NumberOfEnemies = new FuzzySets();
                // Low and medium overlap between 2 and 3, and medium and high overlap between 6
                // and 7.
                _NumberOfEnemies.MembershipFunctions.Add("low",    new FuzzyReverseGrade(min: 1, 3));
                _NumberOfEnemies.MembershipFunctions.Add("medium", new FuzzyTrapezoid(2, 4, 5, 7));
                _NumberOfEnemies.MembershipFunctions.Add("high",   new FuzzyGrade(6, 8));
            }

            return _NumberOfEnemies;
        }
    }

    static FuzzySets _Health;
    static FuzzySets _Wealth;
    static FuzzySets _TreasureProximity;
    static FuzzySets _HexSafety;
    static FuzzySets _ShopProximity;
    static FuzzySets _NumberOfEnemies;
    static FuzzySets _EnemyProximity;
}
