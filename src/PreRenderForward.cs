/*
 * Keeps a list of IPreRender targets and calls each one, in the order added, from this component's
 * OnPreRender callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreRenderForward : MonoBehaviour
{
	private readonly List<IPreRender> targets = new List<IPreRender>();

	public void AddTarget(IPreRender target)
	{
		targets.Add(target);
	}

	public void RemoveTarget(IPreRender target)
	{
		targets.Remove(target);
	}

	private void OnPreRender()
	{
		for (int i = 0; i < targets.Count; i++)
		{
			targets[i].OnPreRender();
		}
	}
}
