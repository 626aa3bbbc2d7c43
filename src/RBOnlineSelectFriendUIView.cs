/*
 * Lists the player's friends as instantiated rows, sorted online-first and then by name. The rows
 * are laid out vertically and can be navigated with a gamepad through MenuItemListGamePadHandler.
 * Init must run before Update, since it creates the row list and the handler that Update ticks
 * every frame. UpdateFriendList can be called again to rebuild: it destroys the old rows,
 * remembers the selected friend, recreates the rows and restores that selection by name. A
 * challenge on a row is passed on as OnFriendSelected; back plays Outro and then raises OnBack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RBOnlineSelectFriendUIView : SlideUIMenu
{
    public event Action<FriendInfo> OnFriendSelected;
    public event Action OnBack;

    /// <summary>
    /// Row height, shared by the gamepad scroll handler, the vertical layout and the container
    /// height.
    /// </summary>
    private const float ItemHeight = 75f;

    public UnityEngine.UI.Text title;
    public CustomUI.UIButton backButton;
    public CustomUI.UIButton moreInfoButton;

    public Transform itemContainer;
    public UnityEngine.UI.ScrollRect scrollRect;
    public GameObject friendItemPrefab;

    private List<RBOnlineSelectFriendUI_FriendItem> friendItemList;
    private MenuItemListGamePadHandler<RBOnlineSelectFriendUI_FriendItem> gamePadListHandler;
    private int friendsOnlineCount;

    public void Init(List<FriendInfo> friendList)
    {
        friendItemList = new List<RBOnlineSelectFriendUI_FriendItem>();
        // The handler is created once here; later rebuilds only hand it the new rows through
        // UpdateGrid.
        gamePadListHandler = new MenuItemListGamePadHandler<RBOnlineSelectFriendUI_FriendItem>(itemContainer, scrollRect, RBOnlineSelectFriendUIView.ItemHeight);

        UpdateFriendList(friendList);

        backButton.SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        moreInfoButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_more_info").ToUpper());
        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_select_a_friend").ToUpper();

        if (friendList.Count > 0)
        {
            gamePadListHandler.SetHandlerActive(true);
        }

        AddListeners();

        // The more-info button is hidden after its listener is attached, so the listener stays in
        // place but the button cannot be pressed while hidden.
        moreInfoButton.gameObject.SetActive(false);

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    void Update()
    {
        // Update depends on Init having run, because gamePadListHandler is only created there.
        gamePadListHandler.Update(Time.deltaTime);
    }

    public void UpdateFriendList(List<FriendInfo> friendList)
    {
        int newFriendsOnlineCount = friendList.Count(friend => friend.IsOnline);
        FriendInfo selectedFriend = null;

        friendsOnlineCount = newFriendsOnlineCount;

        // Old rows must be removed before new ones are created, because CreateFriendItemList
        // appends to the same list that RemoveFriendItemList clears. The returned friend carries
        // the selection across the rebuild.
        selectedFriend = RemoveFriendItemList();
        CreateFriendItemList(friendList, selectedFriend);

        // Rows are created in input order and then sorted. Descending order on IsOnline puts
        // online friends first, and names are alphabetical within each group.
        friendItemList = friendItemList.OrderByDescending(f => f.friendInfo.IsOnline).ThenBy(f => f.friendInfo.Name).ToList();

        CustomLayout.CreateVerticalLayout<RBOnlineSelectFriendUI_FriendItem>(itemContainer, friendItemList, ItemHeight, 25f);

        gamePadListHandler.UpdateGrid(friendItemList, 1, friendItemList.Count, false);
        
        // A selection that survived the rebuild is kept; otherwise the first available row is
        // selected. An empty list selects nothing.
        if (selectedFriend == null && friendItemList.Count > 0)
        {
            gamePadListHandler.SelectFirstAvailable();
        }
    }

    private void CreateFriendItemList(List<FriendInfo> friendList, FriendInfo selectedFriend = null)
    {
        for (int i = 0; i < friendList.Count; i++)
        {
            FriendInfo friend = friendList[i];
            RBOnlineSelectFriendUI_FriendItem friendItem = GameObject.Instantiate(friendItemPrefab).GetComponent<RBOnlineSelectFriendUI_FriendItem>();

            friendItem.Init(friend);
            friendItem.OnClick += HandleOnFriendItemClick;
            friendItem.OnMouseHover += HandleOnFriendMouseHover;
            friendItemList.Add(friendItem);

            if (selectedFriend != null)
            {
                // Selection is matched by display name, so two friends with the same name would
                // both be marked selected.
                if (friend.Name == selectedFriend.Name)
                {
                    friendItem.SetSelected(true);
                }
            }
        }

        RectTransform itemContainerRect = itemContainer.GetComponent<RectTransform>();
        // The container height grows with the row count, so 8 friends give 8 × 75 = 600; the width
        // stays fixed at 300.
        itemContainerRect.sizeDelta = new Vector2(300f, friendItemList.Count * ItemHeight);
    }

    private void HandleOnFriendMouseHover(RBOnlineSelectFriendUI_FriendItem friendItem)
    {
        // Keeps the gamepad handler's selection in step with the row under the mouse.
        gamePadListHandler.SetSelectedItem(friendItem);
    }

    private FriendInfo RemoveFriendItemList()
    {
        FriendInfo selectedFriend = null;
        for (int i = 0; i < friendItemList.Count; i++)
        {
            RBOnlineSelectFriendUI_FriendItem friendItem = friendItemList[i];
            // If several rows are selected, the last one in list order is the one returned.
            if (friendItem.isSelected)
            {
                selectedFriend = friendItem.friendInfo;
            }

            // Handlers are detached before the row is destroyed, so the destroyed rows keep no
            // references to this view.
            friendItem.OnClick -= HandleOnFriendItemClick;
            friendItem.OnMouseHover -= HandleOnFriendMouseHover;
            GameObject.Destroy(friendItem.gameObject);
        }

        friendItemList.Clear();

        return selectedFriend;
    }

    private void AddListeners()
    {
        backButton.OnClick += HandleOnBackClick;
        moreInfoButton.OnClick += HandleOnMoreInfoClick;
    }

    private void RemoveListeners()
    {
        backButton.OnClick -= HandleOnBackClick;
        moreInfoButton.OnClick -= HandleOnMoreInfoClick;
    }

    private void HandleOnMoreInfoClick()
    {
        // Finds the selected row's friend in the platform list by matching username against the
        // displayed name. Nothing happens if no row is selected or no match is found.
        RBOnlineSelectFriendUI_FriendItem selectedFriendItem = gamePadListHandler.CurrentSelectedItem;
        if (selectedFriendItem != null)
        {
            List<PlatformFriendData> friendList = PersistentMonoSingleton<PlatformManager>.Instance.RetrieveFriendList();
            PlatformFriendData friend = friendList.FirstOrDefault(f => f.username == selectedFriendItem.friendInfo.Name);
            if (friend != null)
            {
                PersistentMonoSingleton<PlatformManager>.Instance.ShowMoreInfoForUser(friend.userId);
            }
        }
    }

    private void HandleOnBackClick()
    {
        // Listeners are removed first, so a repeated press during Outro cannot start it again.
        RemoveListeners();
        Outro(() =>
        {
            if (OnBack != null)
            {
                OnBack();
            }
        });
    }

    /// <summary>
    /// Rows raise OnClick only from their challenge button, so this fires for a challenge, not for
    /// a plain selection.
    /// </summary>
    private void HandleOnFriendItemClick(FriendInfo frienInfo)
    {
        if (OnFriendSelected != null)
        {
            OnFriendSelected(frienInfo);
        }
    }
}
