/*
 * Enumerations choosing an input source (any, first or second player) and an input mode.
 */
using CardGame;
using InControl;

public enum InputIndex { Any, P1, P2 }
public enum InputMode { Mouse, Gamepad }
