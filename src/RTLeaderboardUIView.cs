/*
 * Shows a paged leaderboard. Show sets the localized headers, hides the page and more-info buttons
 * and hooks the back button. UpdateData then takes the full entry list and the caller's own index,
 * works out the page count and opens the page holding that index. Each page rebuilds up to eight
 * row objects from the shared entry list, and Update moves a highlight through those rows. Show
 * must run before UpdateData, because it creates the row list that UpdateData clears. Back unhooks
 * its listener, plays the outro and raises OnBack.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UICustomKit;
using CustomUI;
using System.Collections.Generic;

public class RTLeaderboardUIView : SlideUIMenu
{
    /// <summary>
    /// Row spacing passed to the vertical layout.
    /// </summary>
    private const float ItemHeight = 50;
    /// <summary>
    /// Rows per page, so page p covers entries p*8 through p*8+7.
    /// </summary>
    private const int NumItemsPerPage = 8;

    public Text title;
    public TextMeshProUGUI rankTitleLabel;
    public TextMeshProUGUI usernameTitleLabel;
    public TextMeshProUGUI starsTitleLabel;
    public UIButton nextPageButton;
    public UIButton prevPageButton;
    public UIButton backButton;
    public UIButton moreInfoButton;
    public ScrollRect scrollRect;
    public GameObject leaderboardItemPrefab;

    private List<LeaderboardItemData> itemDataList;
    private List<RTLeaderboardUI_Item> itemList;
    /// <summary>
    /// Index of the caller's own entry in the full list, as passed to UpdateData.
    /// </summary>
    private int myIndex;
    private int currentPageIndex;
    private int numPages;
    /// <summary>
    /// Highlighted row, counted within the current page's itemList and not the full entry list.
    /// </summary>
    private int currentlySelectedIdx;

    public event System.Action OnBack;

    /// <summary>
    /// Up and down input move the highlight by one row, kept between 0 and itemList.Count-1, so the
    /// first and last rows stop it.
    /// </summary>
    void Update()
    {
        if(PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsUp() == true)
        {
            if(currentlySelectedIdx > 0)
            {
                SetSelectedIndex(currentlySelectedIdx - 1);
            }
        }

        if(PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsDown() == true)
        {
            if(currentlySelectedIdx + 1 < itemList.Count)
            {
                SetSelectedIndex(currentlySelectedIdx + 1);
            }

        }

    }

    public void Show()
    {
        itemList = new List<RTLeaderboardUI_Item>();
        itemDataList = new List<LeaderboardItemData>();

        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_leaderboard_title").ToUpper();
        rankTitleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_leaderboard_rank_title").ToUpper();
        starsTitleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_leaderboard_stars_title").ToUpper();
        nextPageButton.OnClick += HandleOnNextPageButtonClick;
        prevPageButton.OnClick += HandleOnPrevPageButtonClick;
        nextPageButton.gameObject.SetActive(false);
        prevPageButton.gameObject.SetActive(false);
        moreInfoButton.gameObject.SetActive(false);
        usernameTitleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_leaderboard_username_title").ToUpper();

        currentPageIndex = 0;
        backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());
        AddListeners();

        MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
    }

    void HandleOnMoreInfoClick()
    {
        // Guards against an empty page or a stale index before reading the row.
        if(currentlySelectedIdx >= 0 && currentlySelectedIdx < itemList.Count)
        {
            var itemData = itemList[currentlySelectedIdx].itemData;
            PersistentMonoSingleton<PlatformManager>.Instance.ShowMoreInfoForUser(itemData.id);
        }
    }

    public void UpdateData(int myIndex, List<LeaderboardItemData> itemDataList)
    {
        this.myIndex = myIndex;
        this.itemDataList = itemDataList;
        // Example: 17 entries give 17/8 = 2.125, which rounds up to 3 pages; an empty list gives 0
        // pages.
        numPages = Mathf.CeilToInt(itemDataList.Count / (float)NumItemsPerPage);
        // Integer division picks the page holding the caller: index 10 opens page 1, which shows
        // entries 8 to 15.
        currentPageIndex = myIndex / NumItemsPerPage;

        RemoveItemList();
        CreateItemList(itemDataList);

        // The paging buttons appear only when there is more than one page.
        nextPageButton.gameObject.SetActive(numPages > 1);
        prevPageButton.gameObject.SetActive(numPages > 1);
    }
        
    void CreateItemList(List<LeaderboardItemData> itemDataList)
    {
        // On the last page the range runs past the end of the list. With 17 entries, page 2 spans
        // 16 to 23 and only entry 16 gets a row.
        var startIndex = currentPageIndex * NumItemsPerPage;
        var endIndex = startIndex + NumItemsPerPage;

        for(int i = startIndex; i < endIndex; i++)
        {
            if(i < itemDataList.Count)
            {
                var itemData = itemDataList[i];
                var item = GameObject.Instantiate(leaderboardItemPrefab).GetComponent<RTLeaderboardUI_Item>();
                item.Init(itemData);
                itemList.Add(item);
            }
        }

        // The content area gets a fixed size, whatever the number of rows on the page.
        scrollRect.content.sizeDelta = new Vector2(300, 400f);
        CustomLayout.CreateVerticalLayout(scrollRect.content.transform, itemList, ItemHeight, 0);
    }

    void SetSelectedIndex(int index)
    {
        // Clears the old highlight first; an index out of range leaves no row highlighted.
        if(currentlySelectedIdx >= 0 && currentlySelectedIdx < itemList.Count)
        {
            itemList[currentlySelectedIdx].SetSelected(false);
        }

        currentlySelectedIdx = index;

        if(currentlySelectedIdx >= 0 && currentlySelectedIdx < itemList.Count)
        {
            itemList[currentlySelectedIdx].SetSelected(true);
        }
    }

    void RemoveItemList()
    {
        for(int i = 0; i < itemList.Count; i++)
        {
            var item = itemList[i];
            // Row objects are destroyed before the list is cleared, so no rows from the previous
            // page stay in the scene.
            GameObject.Destroy(item.gameObject);
        }

        itemList.Clear();
    }

    void AddListeners()
    {
        backButton.OnClick += HandleOnBackClick;
    }

    void RemoveListeners()
    {
        backButton.OnClick -= HandleOnBackClick;
        moreInfoButton.OnClick += HandleOnMoreInfoClick;
    }

    void HandleOnNextPageButtonClick()
    {
        currentPageIndex++;
        // Wraps from the last page back to the first.
        if(currentPageIndex >= numPages)
        {
            currentPageIndex = 0;
        }

        RemoveItemList();
        CreateItemList(itemDataList);
    }

    void HandleOnPrevPageButtonClick()
    {
        currentPageIndex--;

        // Wraps from the first page to the last.
        if(currentPageIndex < 0)
        {
            currentPageIndex = numPages - 1;
        }

        RemoveItemList();
        CreateItemList(itemDataList);
    }

    void HandleOnBackClick()
    {
        // Unhooking first means further back clicks during the outro don't start it again.
        RemoveListeners();

        // The callback raises OnBack only when something has subscribed.
        Outro(() =>
            {
                if (OnBack != null)
                {
                    OnBack();
                }
            });
    }
}
