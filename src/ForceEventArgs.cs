/*
 * Bundles the inputs for applying a force to a 2D body into one object: target body, force vector,
 * optional application point and force mode, which defaults to ForceMode2D.Force.
 */
using System;
using UnityEngine;

public class ForceEventArgs
{
    public Rigidbody2D body;
    public Vector2 force;
    public Nullable<Vector2> position;
    public ForceMode2D forceMode;
    public ForceEventArgs(Rigidbody2D _body, Vector2 _force, Nullable<Vector2> _position = null, ForceMode2D _forceMode = ForceMode2D.Force)
    {
        body = _body;
        force = _force;
        position = _position;
        forceMode = _forceMode;
    }

    public override string ToString()
    {
        // A position with no value prints as an empty string, so the Position field is blank in
        // the output.
        return string.Format("[ForceEventArgs] Body: " + body + ", Force: " + force + ", Position: " + position + ", ForceMode: " + forceMode);
    }
}
