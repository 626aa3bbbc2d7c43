/*
 * One friend row: it shows the friend's name and status, tracks a selected flag with a highlight,
 * and raises OnClick with its FriendInfo when the challenge button fires. Selection comes from
 * mouse hover or from the list's gamepad handler through SetSelected or ClickItem. Hover also
 * reports the row through OnMouseHover so the list can follow it. Pressing Action1 while selected,
 * or clicking the row, triggers the challenge button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RBOnlineSelectFriendUI_FriendItem : MonoBehaviour, CustomUI.IUISelectableItem, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public event Action<FriendInfo> OnClick;
    public event Action<RBOnlineSelectFriendUI_FriendItem> OnMouseHover;

    public TMPro.TextMeshProUGUI friendNameLabel;
    public CustomUI.UIButton challengeButton;

    public GameObject gamepadSelected;
    public bool isSelected;

    private Color onlineColor = ColorX.HexToColor("FFFFFFC8");
    private Color offlineColor = ColorX.HexToColor("4B4B4BC8");

    public FriendInfo friendInfo
    {
        get;
        private set;
    }

    public void Init(FriendInfo friendInfo)
    {
        UpdateStatus(friendInfo);
        SetSelected(false);

        challengeButton.OnClick += HandleOnChallengeButtonClick;
    }

    public void UpdateStatus(FriendInfo friendInfo)
    {
        this.friendInfo = friendInfo;

        string friendName = friendInfo.Name; ;
        // There are three display states. Online and free shows the bare name; online but in a
        // room adds the busy tag; offline adds the offline tag and uses the darker colour. All are
        // upper-cased.
        if (friendInfo.IsOnline)
        {
            if (friendInfo.IsInRoom)
            {
                string label = friendName + " (" + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_busy") + ")";
                friendNameLabel.text = label.ToUpper();
            }
            else
            {
                friendNameLabel.text = friendName.ToUpper();
            }
            friendNameLabel.color = onlineColor;
        }
        else
        {
            string label = friendName + " (" + MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_offline") + ")";
            friendNameLabel.color = offlineColor;
            friendNameLabel.text = label.ToUpper();
        }

        // A challenge is possible only when the friend is online and not in a room.
        challengeButton.SetButtonActive(friendInfo.IsOnline && !friendInfo.IsInRoom);
    }

    void Update()
    {
        // Every row polls the Action1 press, and the isSelected check limits the action to the
        // highlighted row.
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetButtonDown(InputController.ButtonName.Action1))
        {
            if (isSelected && challengeButton.isActive)
            {
                challengeButton.onButtonClick();
            }
        }
    }

    private void HandleOnChallengeButtonClick()
    {
        Debug.Log("HandleOnChallengeButtonClick");
        if (OnClick != null)
        {
            OnClick(friendInfo);
        }
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        gamepadSelected.SetActive(isSelected);
    }

    public void ClickItem()
    {
        // ClickItem only selects the row; the challenge is triggered separately by Action1 or a
        // pointer click.
        SetSelected(true);
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
    }

    #region IUISelectableItem implementation


    public bool CanBeSelected
    {
        get
        {
            // Rows are always selectable, including offline friends whose challenge button is
            // inactive.
            return true;
        }
    }

    #endregion

    #region IPointerEnterHandler implementation

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetSelected(true);
        
        if (OnMouseHover != null)
        {
            OnMouseHover(this);
        }
    }
    #endregion

    #region IPointerExitHandler implementation

    public void OnPointerExit(PointerEventData eventData)
    {	
        // Moving the mouse away clears this row's highlight; the gamepad handler's own selection
        // is not changed here.
        SetSelected(false);
    }

    #endregion

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        challengeButton.onButtonClick();
    }

    #endregion
}
