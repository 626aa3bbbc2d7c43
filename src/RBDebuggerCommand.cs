/*
 * Pairs a display name with an action to run as a debug command.
 */
using System;

public class RBDebuggerCommand {
    public Action action;
    public string name = "Undefined Test Name";

    public RBDebuggerCommand(string name, Action action) {
        this.name = name;
        this.action = action;
    }
}
