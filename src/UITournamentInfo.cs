using UnityEngine;
using Game.Remote;
using System.Collections.Generic;
using Game.Characters;

/// <summary>
/// Страница информации для турнира. На экране отображается 2 страницы в с карусли
/// На последней странице выводится текущее положение в таблице лидеров и счет
/// Если данных нет, выводятся прочерки
/// </summary>
public class UITournamentInfo : UIPageList {

	public UILabel PriceLabel;
	public UILabel BustName;
	public GameObject BustRoot;
	private CharacterBody Bust;

	public UISprite League;

	public TopListItem[] Top;

	public UILabel PlayerScore;
	public UILabel PlayerResult;

	private int updateToken = 0;

    // Игры, которые не попадают в турнир
    private string[] BannedGames =
    {
        "Game_1_2_1_4",     // Тренируй внимание
		"Game_1_2_1_7",		// Чудовищная инфляция
		"Game_1_2_2_12",	// диалог надежды
		"Game_1_2_3_11",	// молниеносная дуэль
		"Game_1_2_2_5",		// найди пару
    };

    #region Автопрокрутка

	private bool _scroll = false;
	private float _nextPage;

	protected override void OnEnable() {
		base.OnEnable ();
		// A zero token forces a refresh on the next Update, as long as the server token is not
		// zero.
		updateToken = 0;
		SetPage (0, false);
		// The page changes automatically after 7 seconds without movement.
		_nextPage = Time.time + 7f;
	}

	private void UpdateScreenInfo() {
		
		// Without server data the player is sent back to the play screen with a no-internet popup.
		if(User.data == null) {
			UI.ShowScreen("Play");
			PopupWindow.OpenLocolize ("Sorry", "lng_s_nointernet", true);
			return;
		}
		
		// Данные отправленные с сервера
		var serverData = User.data.tournament;
		var winner	   = User.data.tournament.winner;

		var top = User.data.tournament.top_tournament;
		
		// Создаем для него игрока
		if(Bust != null && Bust.IsMan != (winner.ava_sex == 1)) {
			Destroy(Bust.gameObject);
			Bust = null;
		}

		if (Bust == null) {
			Bust = BodyData.AttachBust(BustRoot, winner.ava_sex == 1);
		}

		Bust.Head.Set(winner.ava_head, winner.ava_sex == 1);
		Bust.Tors.Set(winner.ava_tors, winner.ava_sex == 1);
		
		Bust.PlayAnimation(global::Game.Characters.CharacterAnimation.Happy);
		
		BustName.text = winner.name;
		
		League.spriteName = "ico_league_" + serverData.league;
		League.MakePixelPerfect();
		// HACK
		League.cachedTransform.localScale = new Vector3(0.75f,0.75f);
		

		// Лучшие очки
		for(int i=0; i<Top.Length; i++) {
			if (top != null && i < top.Length) {
				Top[i].UserName.text = top[i].name;
				Top[i].GoldLikes.text = top[i].score.ToString();
			} else {
				Top[i].UserName.text = "---";
				Top[i].GoldLikes.text = "---";
			}
		}
		
		// результат игрока
        if (serverData.total_users != 0)
        {
            // The percentage uses integer division. For example, place 3 of 40 gives (37*100)/40 =
            // 92.
            int betterResult = serverData.total_users - serverData.user_place;
            PlayerResult.text = string.Format(Localization.Get("Better_than_of"), (betterResult * 100) / serverData.total_users);
        }
        else
            PlayerResult.text = string.Format(Localization.Get("Better_than_of"), "0");
		
		PlayerScore.text = serverData.score.ToString();

		// The entry price grows with each attempt: attempt n costs 10n [D]. From the 11th attempt
		// the label adds (n-10) [G], as OnParticipate charges both currencies.
		int attempt = serverData.attempts + 1;
		PriceLabel.text = (attempt*10) + " [D]";
		if (attempt > 10) {
			PriceLabel.text += "  " + (attempt-10) + " [G]";
		}

		_nextPage = Time.time + 7f;
	}

	public void OnNextPage() {
		// Wraps from the last page back to the first.
		SetPage(NGUIMath.RepeatIndex (CurrentPage + 1, PageCount), true);
	}

	private void Update () {
		if(_nextPage < Time.time)
			OnNextPage();
		
		// Данные изменились
		if(updateToken != Server.TournamentUpdateToken) {
			updateToken = Server.TournamentUpdateToken;
			UpdateScreenInfo();
		}
	}

	protected override void OnMoveEnd() {
		base.OnMoveEnd();

	}

	protected override void OnMoveStart() {
		base.OnMoveStart();
		// Any page move, manual or automatic, restarts the 7-second timer.
		_nextPage = Time.time + 7f;
	}

	#endregion

	public void OnParticipate() {
		if (User.data == null)
			return;

		int attempt = User.data.tournament.attempts + 1;
		int priceD = attempt * 10;
		int priceG = 0;
		if (attempt > 10) {
			priceG = attempt - 10;
		}
		// The charge happens only when both balances cover the price; otherwise nothing happens.
		if (User.Money.value < priceD || User.PremMoney.value < priceG)
			return;
		
		
		User.Money.value -= priceD;
		User.PremMoney.value -= priceG;

		// Собираем все игры
		List<GameInfo> games = new List<GameInfo> ();
		games.AddRange (GamesSystem.GetGamesByKind (GameKind.Memory));
		games.AddRange (GamesSystem.GetGamesByKind (GameKind.Attention));
		games.AddRange (GamesSystem.GetGamesByKind (GameKind.Thinking));

        // Removes every copy of each banned name, walking backward so that removals do not skip
        // entries.
        for(int i = 0; i < BannedGames.Length; i++)
        {
            for (int j = games.Count - 1; j >= 0; j--)
            {
                if (games[j].Name == BannedGames[i])
                    games.RemoveAt(j);
            }
        }

		// The server's game index wraps around the list after bans, so it stays valid as the list
		// changes size.
		GameScreen.StartGame (games [NGUIMath.RepeatIndex (User.data.tournament.game, games.Count)].Name, GameType.Tournament);
		GoogleAnalyticsV4.instance.LogEvent ("Game", "TournamentStart", "League_" + User.League, 0);
	}
}
