/*
 * Pages through entries from User.News, filling at most as many NewsItem slots as exist, and shows
 * an action or share button for the current entry. Buttons appear only for entries that are not
 * complete: Share entries get the share button, and any other event except None gets the action
 * button. OnNewsEvent does nothing during a drag. Otherwise it marks the entry complete, refreshes
 * the buttons, and then opens a game, opens a URL, or for sharing adds 250 money and opens the
 * share intent, logging each action to analytics.
 */
using UnityEngine;
using Game.Remote;

public class NewsPageList : UIPageList
{
    public NewsItem[] News;
    public GameObject NewsEventButton;
    public GameObject NewsShareButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The page count is the smaller of the slot count and the entry count; e.g. 5 slots and 3
        // news items give 3 pages.
        SetPageCount(Mathf.Min(News.Length, User.News.Count));
        for (int i = 0; i < PageCount; i++)
        {
            News[i].Caption.text = User.News[i].caption;
            News[i].Description.text = User.News[i].text;
            News[i].News = User.News[i];
        }
        SetPage(0, false);
        UpdateButtons();
    }

    protected override void OnMoveEnd()
    {
        base.OnMoveEnd();
        // Buttons are refreshed when the list opens and once a page move has finished.
        UpdateButtons();
    }

    void UpdateButtons()
    {
        var newsEvent = News[CurrentPage].News.@event;
        var complete = News[CurrentPage].News.IsComplete;
        NewsEventButton.SetActive(!complete && newsEvent != NewsEvent.None && newsEvent != NewsEvent.Share);
        NewsShareButton.SetActive(!complete && newsEvent == NewsEvent.Share);
    }

    public void OnNewsEvent()
    {
        if (IsDragging)
            return;

        News[CurrentPage].News.Complete();
        UpdateButtons();
        switch (News[CurrentPage].News.@event)
        {
            case NewsEvent.OpenGame:
                GoogleAnalyticsV4.instance.LogEvent("News", "OpenGame", News[CurrentPage].News.param, 0);
                GameScreen.StartGame(News[CurrentPage].News.param, GameType.Training);
                break;
            case NewsEvent.OpenUrl:
                GoogleAnalyticsV4.instance.LogEvent("News", "OpenUrl", News[CurrentPage].News.param, 0);
                Application.OpenURL(News[CurrentPage].News.param);
                break;
            case NewsEvent.Share:
                User.Money.value += 250;
                GoogleAnalyticsV4.instance.LogEvent("News", "Share", News[CurrentPage].News.param, 0);
                ShareIntent.ShareGame();
                break;
            default: break;
        }
    }
}
