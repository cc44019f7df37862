/*
 * Every public event method hands a fixed event name, and any values that go with it, to the one
 * private Log, which writes a single console line; the shared instance is made lazily through
 * Instance and holds no state of its own.
 */
using UnityEngine;

/// <summary>
/// Analytics: each event is printed with its arguments, as nothing here sends it anywhere.
/// </summary>
public class ResearchManager
{
	/// <summary>
	/// Made on the first read of Instance and kept for the rest of the run; as a plain class, not a
	/// component, it needs no object in the scene.
	/// </summary>
	private static ResearchManager instance;
	public static ResearchManager Instance {
		get {
			if (instance == null) {
				instance = new ResearchManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// Arguments follow the name after one space, joined by a comma and space; with none, only the
	/// name follows the prefix. For example, GameLevelScore with level (1,3) and score 250 prints
	/// "Research: GameLevelScore W1L3, 250".
	/// </summary>
	private void Log(string eventName, params object[] args) {
		Debug.Log("Research: " + eventName + (args.Length > 0 ? " " + string.Join(", ", args) : ""));
	}

	public void CabinClickFire() { Log("CabinClickFire"); }
	public void CabinEnter() { Log("CabinEnter"); }
	public void CabinLeave() { Log("CabinLeave"); }
	/// <summary>
	/// Levels print through WorldLevel.ToString, so the null level appears as W0L0.
	/// </summary>
	public void GameLevelFirstScore(WorldLevel level, int score) { Log("GameLevelFirstScore", level, score); }
	public void GameLevelPlayed(WorldLevel level) { Log("GameLevelPlayed", level); }
	public void GameLevelScore(WorldLevel level, int score) { Log("GameLevelScore", level, score); }
	public void GameLevelScoreWithBeard(WorldLevel level, int score) { Log("GameLevelScoreWithBeard", level, score); }
	public void GameLevelStart(WorldLevel level) { Log("GameLevelStart", level); }
	public void GameLogsCut(WorldLevel level, int logsCut) { Log("GameLogsCut", level, logsCut); }
	public void GamePause() { Log("GamePause"); }
	public void GamePauseFromSuspend() { Log("GamePauseFromSuspend"); }
	public void GameTutorialRetry(WorldLevel level) { Log("GameTutorialRetry", level); }
	public void GameVisitGamecenter() { Log("GameVisitGamecenter"); }
	public void GoalsCloseFromCabin() { Log("GoalsCloseFromCabin"); }
	public void GoalsCloseFromGame() { Log("GoalsCloseFromGame"); }
	/// <summary>
	/// Goal ids print as plain numbers, e.g. GoalsComplete(7) prints "Research: GoalsComplete 7".
	/// </summary>
	public void GoalsComplete(int goalId) { Log("GoalsComplete", goalId); }
	public void GoalsCompleteAll() { Log("GoalsCompleteAll"); }
	public void GoalsOpenFromCabin() { Log("GoalsOpenFromCabin"); }
	public void GoalsOpenFromGame() { Log("GoalsOpenFromGame"); }
	public void GoalsStart(int goalId) { Log("GoalsStart", goalId); }
	public void MailClose() { Log("MailClose"); }
	public void MailItemRead(int letterIndex) { Log("MailItemRead", letterIndex); }
	public void MailOpen() { Log("MailOpen"); }
	public void MenuCredits() { Log("MenuCredits"); }
	public void MenuCutscenes() { Log("MenuCutscenes"); }
	public void MenuFacebookNative() { Log("MenuFacebookNative"); }
	public void MenuFacebookTotal() { Log("MenuFacebookTotal"); }
	public void MenuFacebookWeb() { Log("MenuFacebookWeb"); }
	public void MenuGiftApp() { Log("MenuGiftApp"); }
	public void MenuGiftConfirm() { Log("MenuGiftConfirm"); }
	public void MenuMoreGames() { Log("MenuMoreGames"); }
	public void MenuMuteMusic() { Log("MenuMuteMusic"); }
	public void MenuMuteSound() { Log("MenuMuteSound"); }
	public void MenuOptions() { Log("MenuOptions"); }
	public void MenuSocial() { Log("MenuSocial"); }
	public void MenuStart() { Log("MenuStart"); }
	public void MenuTwitterNative() { Log("MenuTwitterNative"); }
	public void MenuTwitterTotal() { Log("MenuTwitterTotal"); }
	public void MenuTwitterWeb() { Log("MenuTwitterWeb"); }
	public void MenuWatchStoryboard(string sceneName) { Log("MenuWatchStoryboard", sceneName); }
	public void ResetDataConfirm() { Log("ResetDataConfirm"); }
	public void StoreCloseFromCabin() { Log("StoreCloseFromCabin"); }
	public void StoreCloseFromGame() { Log("StoreCloseFromGame"); }
	/// <summary>
	/// Store events log the item's storeIdentifier, not the item, and read it without a null check,
	/// so a null item throws before anything is printed.
	/// </summary>
	public void StoreItemBuy(InventoryItem item) { Log("StoreItemBuy", item.storeIdentifier); }
	public void StoreItemConsume(InventoryItem item) { Log("StoreItemConsume", item.storeIdentifier); }
	public void StoreItemDetails(InventoryItem item) { Log("StoreItemDetails", item.storeIdentifier); }
	public void StoreItemToggle(InventoryItem item) { Log("StoreItemToggle", item.storeIdentifier); }
	public void StoreOpenFromCabin() { Log("StoreOpenFromCabin"); }
	public void StoreOpenFromGame() { Log("StoreOpenFromGame"); }
	public void StoreRanOutOfLogs() { Log("StoreRanOutOfLogs"); }
}
