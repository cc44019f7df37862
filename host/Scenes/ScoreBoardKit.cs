using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The scores' objects in other scenes' builders. The level summary's leaderboard rows. The title's Scoreloop part: the Scoreloop button (shown only while signed in, it sends "GameCenter") and the
	/// achievement board that ScoreloopManager fills and slides to y 92 (shown) or 226 (hidden), inside a backdrop
	/// that is active only while the board is open, with ten slots (icon, name, description) and next, previous, close.
	/// </summary>
	static class ScoreBoardKit
	{
		const int Main = 0;

		public static void AchievementBoard(TitleScreen title)
		{
			GameObject t = title.gameObject;
			K.Button("ScoreloopButton", title.mainButtonsContainer.transform, -70, -50, t, "GameCenter", Main).gameObject.AddComponent<DisableScoreloopButton>();

			title.TitleAchievementBoardBackground = K.Plane("AchievementBoardBackground", null, 0, 0, -4).gameObject;
			title.TitleAchievementBoard = K.Obj("AchievementBoard", title.TitleAchievementBoardBackground.transform, 0, 226, -1);
			// Slots are placed so that the board's shown height (92) puts them on screen.
			Transform b = title.TitleAchievementBoard.transform;
			title.TitleIcons = new Renderer[10];
			title.TitleNames = new TextMesh[10];
			title.TitleDescs = new TextMesh[10];
			for (int i = 0; i < 10; i++)
			{
				float y = -42 - 10 * i;
				title.TitleIcons[i] = K.Plane("AchievementIcon" + i, b, -80, y);
				title.TitleNames[i] = K.UnityText("AchievementName" + i, b, -65, y, "");
				title.TitleDescs[i] = K.UnityText("AchievementDesc" + i, b, 0, y, "");
			}
			K.Button("PrevAchievementsButton", b, -50, -150, t, "PrevAchievements", Main);
			K.Button("NextAchievementsButton", b, 50, -150, t, "NextAchievements", Main);
			K.Button("CloseAchievementsButton", b, 90, -30, t, "CloseAchievementWindow", Main);
			title.TitleAchievementBoardBackground.SetActive(false);
		}

		/// <summary>
		/// The summary's three leaderboard rows (rank, name, score), hidden until the level's leaderboard answers, and the
		/// button that opens the platform's leaderboard screen (summary menu page 1).
		/// </summary>
		public static void LeaderboardRows(LevelSummary summary)
		{
			K.Button("leaderboards", summary.transform, 0.8f, -0.5f, summary.gameObject, "leaderboards", 1, 0.4f, 0.15f);
			for (int i = 0; i < 3; i++)
			{
				LeaderboardItem row = K.Add<LeaderboardItem>("LeaderboardRow" + i, summary.transform, 0.8f, -0.1f - 0.12f * i);
				row.rank = K.Text("Rank", row.transform, -0.3f, 0, "");
				row.name = K.Text("Name", row.transform, 0, 0, "");
				row.score = K.Text("Score", row.transform, 0.3f, 0, "");
				row.playerColor = new Color(1, 0.84f, 0);
				row.defaultColor = Color.white;
				row.gameObject.SetActive(false);
				summary.leaderboardItems.Add(row);
			}
		}
	}
}
