/*
 * Settable minimum energy of a chosen type, with a change event of that type.
 */
using System;

public interface IHasMinEnergy<T> {
    T MinEnergy {get;set;}
    event Action<T> OnChangeMinEnergy;
}
