// Stand-in for the SetProperty editor attribute: in the Unity editor it routes inspector edits of
// a field through the named property; here, with no editor, it only keeps that name.
using UnityEngine;

public class SetPropertyAttribute : PropertyAttribute {
	public string Name { get; private set; }

	public SetPropertyAttribute(string name) {
		Name = name;
	}
}
