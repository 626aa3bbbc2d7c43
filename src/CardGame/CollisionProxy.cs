/*
 * Links a collider back to the behaviour it stands for. The cursor reads the owner set by Init to
 * resolve raycast hits.
 */
using UnityEngine;

namespace CardGame
{
	[RequireComponent(typeof(BoxCollider))]
	public class CollisionProxy : MonoBehaviour
	{
		public MonoBehaviour owner;
		public Collider collider;

		public void Init (MonoBehaviour _owner)
		{
			owner = _owner;
			collider = GetComponent<Collider>();
		}
	}
}
