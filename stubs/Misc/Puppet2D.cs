// Stand-in for Puppet2D's rig controller: headless, so no bones are posed; the component holds
// whether the rig is drawn mirrored.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour {
	public bool flip;
}
