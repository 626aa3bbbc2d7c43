/*
 * Running state of a versus match: cash and wins per player, and the current battle index.
 */
using UnityEngine;

public class VersusMatch {

    public VersusConfig versusConfig;

    public int p1Cash;
    public int p1NumWins;

    public int p2Cash;
    public int p2NumWins;

    public int battleIndex;
}
