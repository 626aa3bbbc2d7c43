/*
 * Menu screen that processes a MenuStack and has enter and exit hooks.
 */
using UnityEngine;

public interface IScreen{
	void Process(MenuStack stack);
	void OnEnter();
	void OnExit();
}
