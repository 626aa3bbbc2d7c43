/*
 * Settable money amount of a chosen type, with a change event of that type.
 */
using System;

public interface IHasMoney<T> {
    T Money {get;set;}
    event Action<T> OnChangeMoney;
}
