/*
 * Localizes a paged help panel once in Awake, then lets the back, next and previous buttons page
 * through it while it is shown, wrapping at both ends. Show activates the panel, subscribes the
 * button handlers, plays the slide-in sound and resets to the first page. Hide unsubscribes and
 * deactivates. The back button unsubscribes, runs Outro and then invokes OnBack. currentPageIndex
 * is the shared state that the page handlers change and SetPageVisible reads to set the title and
 * pick the single visible page.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using CustomUI;
using System;

public class DeckInfoPanelUIView : SlideUIMenu
{
	/// <summary>
	/// Invoked from Outro's completion callback after the back button is pressed; a null value is
	/// skipped.
	/// </summary>
	public Action OnBack;
	
	public Text title;
	public UIButton backButton;
	public UIButton nextPageButton;
	public UIButton prevPageButton;
	/// <summary>
	/// Page i's first TextMeshProUGUI child gets the text for "rb_deck_info_body_p" plus i + 1;
	/// title keys use the same 1-based numbering.
	/// </summary>
	public List<GameObject> pages;
	
	public TextMeshProUGUI cashNote;
	public TextMeshProUGUI cashSubtitle1;
	public TextMeshProUGUI cashSubtitle2;
	public TextMeshProUGUI cashSubtitle3;
	public TextMeshProUGUI cashSubtitle4;
	public TextMeshProUGUI cashContent1;
	public TextMeshProUGUI cashContent2;
	public TextMeshProUGUI cashContent3;
	public TextMeshProUGUI cashContent4;
	
	/// <summary>
	/// Zero-based index into pages, wrapped by the next and previous handlers so it stays between 0
	/// and pages.Count - 1.
	/// </summary>
	int currentPageIndex = 0;
	
	void Awake()
	{
		backButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_back").ToUpper());

		for (int i = 0; i < pages.Count; i++)
		{
			GameObject page = pages[i];
			TextMeshProUGUI body = page.GetComponentInChildren<TextMeshProUGUI>();
			string bodyLabel = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_body_p" + (i + 1));
			body.text = bodyLabel;

			// The fifth page (index 4) also carries the cash fields; with fewer than five pages
			// SetUpCashPage never runs and those labels keep their scene text.
			if (i == 4)
			{
				SetUpCashPage();
			}
		}
	}
	
	/// <summary>
	/// Subtitles are upper-cased; the note and content text are used as stored.
	/// </summary>
	void SetUpCashPage()
	{
		cashNote.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_note");
		cashSubtitle1.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_subtitle1").ToUpper();
		cashSubtitle2.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_subtitle2").ToUpper();
		cashSubtitle3.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_subtitle3").ToUpper();
		cashSubtitle4.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_subtitle4").ToUpper();
		
		cashContent1.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_content1");
		cashContent2.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_content2");
		cashContent3.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_content3");
		cashContent4.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_p5_content4");
	}

	public void Show()
	{
		gameObject.SetActive(true);
		AddListeners();
		MonoSingleton<AudioManager>.Instance.PlaySFX(MonoSingleton<GeneralAudioDatabase>.Instance.SlideIn, MonoSingleton<GeneralAudioDatabase>.Instance.SlideInLevel, false);
		currentPageIndex = 0;
		SetPageVisible();
	}

	public void Hide()
	{
		RemoveListeners();
		gameObject.SetActive(false);
	}

	void AddListeners()
	{
		// Removing first means a repeated Show does not attach each handler twice; removing a
		// handler that is not attached has no effect on a C# event.
		RemoveListeners();
		backButton.OnClick += HandleOnBackButtonClick;
		nextPageButton.OnClick += HandleOnNextPageButtonClick;
		prevPageButton.OnClick += HandleOnPrevPageButtonClick;
	}

	void RemoveListeners()
	{
		backButton.OnClick -= HandleOnBackButtonClick;
		nextPageButton.OnClick -= HandleOnNextPageButtonClick;
		prevPageButton.OnClick -= HandleOnPrevPageButtonClick;
	}

	void HandleOnBackButtonClick()
	{
		// Handlers are dropped before the outro starts, so further clicks during the slide-out are
		// ignored.
		RemoveListeners();
		Outro(() => {
			if (OnBack != null)
			{
				OnBack();
			}
		});
	}

	void HandleOnNextPageButtonClick()
	{
		// Wraps forward: with 5 pages, index 4 becomes 0.
		currentPageIndex++;
		if (currentPageIndex >= pages.Count)
		{
			currentPageIndex = 0;
		}

		SetPageVisible();
	}

	void HandleOnPrevPageButtonClick()
	{
		// Wraps backward: with 5 pages, index 0 becomes 4.
		currentPageIndex--;
		if (currentPageIndex < 0)
		{
			currentPageIndex = pages.Count - 1;
		}

		SetPageVisible();
	}

	void SetPageVisible()
	{
		// For index 2 of 5 pages the title is the upper-cased "rb_deck_info_title_p3" text
		// followed by " (3/5)".
		title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_deck_info_title_p" + (currentPageIndex + 1)).ToUpper() + " (" + (currentPageIndex + 1) + "/" + pages.Count + ")";

		// Exactly the page at currentPageIndex is active; all others are deactivated.
		for (int i = 0; i < pages.Count; i++)
		{
			if (i == currentPageIndex)
			{
				pages[i].SetActive(true);
			}
			else
			{
				pages[i].SetActive(false);
			}
		}
	}
}
