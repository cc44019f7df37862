/// <summary>
/// Data holder for one leaderboard row: rank, score, user id and display name.
/// </summary>
public class ScoreboardEntry
{
	public int rank;
	public int score;
  public string userId;
	public string name;
}
