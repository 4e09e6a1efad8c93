using UnityEngine;

/// <summary>
/// The gameplay HUD: enemies eliminated out of the total, as text and bar, and the game-over and
/// level-complete panels (Tank3DLevelController, HealthController and MoveTowardsTargets call it).
/// </summary>
public class HudScript : MonoBehaviour {

	public TextMesh enemyCountText;
	public FillerBar enemyBar;
	public GameObject gameOverPanel;
	public GameObject levelCompletePanel;

	public bool isGameOver;
	public bool isLevelComplete;

	public void UpdateEnemyCountAndBar (int eliminated, int total) {
		enemyCountText.text = eliminated + "/" + total;
		enemyBar.updateBar((float)eliminated / total);
	}

	public void gameOver () {
		isGameOver = true;
		gameOverPanel.SetActive(true);
	}

	public void lvlComplete () {
		isLevelComplete = true;
		levelCompletePanel.SetActive(true);
	}
}
