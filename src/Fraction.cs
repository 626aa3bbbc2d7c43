using System;

/// <summary>
/// A number written as a fraction in lowest terms, e.g. 1.5 as 3/2 and 0.25 as 1/4. It is found
/// by continued fractions and stops once the fraction is within 1e-6 of the value, so a float such
/// as 1.1f still gives 11/10.
/// </summary>
public class Fraction
{
	private const double Tolerance = 1e-6;
	private const int MaxSteps = 20;

	public long Numerator { get; private set; }
	public long Denominator { get; private set; }

	public Fraction(double value)
	{
		// Convergents h/k of the continued fraction of value.
		long previousH = 1, h = (long)Math.Floor(value);
		long previousK = 0, k = 1;
		double remainder = value - Math.Floor(value);
		for (int step = 0; step < MaxSteps && Math.Abs(value - (double)h / k) > Tolerance * Math.Max(1.0, Math.Abs(value)); step++)
		{
			double inverse = 1.0 / remainder;
			long term = (long)Math.Floor(inverse);
			remainder = inverse - term;
			long nextH = term * h + previousH;
			long nextK = term * k + previousK;
			previousH = h;
			previousK = k;
			h = nextH;
			k = nextK;
		}
		Numerator = h;
		Denominator = k;
	}
}
