/*
 * A selectable button whose label shows, as plain text, the integer passed to
 * UpdateNumOnlineFriends.
 */
using UnityEngine;
using TMPro;
using CustomUI;

public class TitleMenuFriendButton : UISelectableButton
{
	public TextMeshProUGUI numOnlineFriendsLabel;

	public void UpdateNumOnlineFriends(int numOnlineFriends)
	{
		numOnlineFriendsLabel.text = numOnlineFriends.ToString();
	}
}
