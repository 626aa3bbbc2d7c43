/*
 * Settable maximum energy of a chosen type, with a change event of that type.
 */
using System;

public interface IHasMaxEnergy<T> {
    T MaxEnergy {get;set;}
    event Action<T> OnChangeMaxEnergy;
}
