/*
 * Each frame, sets the local position (relative to the pivot made in SimpleTransform.Start) from
 * MathX.OscellateRepeating per axis, using bounds ±bobVector and time (time + timer) × speed.
 */
using UnityEngine;

public class SimpleBob : SimpleTransform
{
    public Vector3 bobVector = new Vector3(0, 0, 0);

    private void Update()
    {
        var xBob = MathX.OscellateRepeating((Time.time + timer) * speed, -bobVector.x, bobVector.x);
        var yBob = MathX.OscellateRepeating((Time.time + timer) * speed, -bobVector.y, bobVector.y);
        var zBob = MathX.OscellateRepeating((Time.time + timer) * speed, -bobVector.z, bobVector.z);

        var bobPosition = new Vector3(xBob, yBob, zBob);
        transform.localPosition = bobPosition;
    }
}
