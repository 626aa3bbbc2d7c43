/*
 * Empty abstract base for model classes; it adds no state or behaviour.
 */
using UnityEngine;

public abstract class MVCModelBase
{
    protected MVCModelBase()
    {

    }
}
