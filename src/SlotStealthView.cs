/*
 * Turns the stealth overlay on or off and shows exactly one of its empty or filled children.
 */
using UnityEngine;
public class SlotStealthView : MonoBehaviour
{
	public GameObject empty;
	public GameObject filled;

	public void SetActive(bool isActive, bool isEmpty)
	{
		this.empty.SetActive(isEmpty);
		this.filled.SetActive(!isEmpty);
		this.gameObject.SetActive(isActive);
	}
}
