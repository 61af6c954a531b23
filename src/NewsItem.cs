/*
 * Holds one news page's caption and text labels together with the entry they show.
 */
using UnityEngine;

public class NewsItem : MonoBehaviour 
{
	public UILabel Caption;
	public UILabel Description;
    public Game.Remote.News News;
}
