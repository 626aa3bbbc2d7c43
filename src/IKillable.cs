/*
 * Dies on request and announces it through a parameterless event.
 */
using System;

public interface IKillable {
    event Action OnDie;
    void Die();
}
