/// <summary>
/// Carries the menu's choices into the match. There is one instance for the whole run, so what the
/// menu writes outlives the scene load before the match reads it.
/// </summary>
public class GameManager {

	private static GameManager instance;

	public static GameManager Instance {
		get {
			if(instance == null){
				instance = new GameManager();
			}
			return instance;
		}
	}

	public int PlayersCount = 1;
	public bool IsQuickGame = false;
}
