using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Dictionary scene's scenario buttons: a scenario already seen is replayed.
/// </summary>
public class ScenarioDictionary : MonoBehaviour {

	/// <summary>
	/// Scenarios 1 to 40 count as seen by "Scenario" + id, the endings 41 to 43 by "Ending1" to
	/// "Ending3". An unseen one does nothing.
	/// </summary>
	public void OnClickScenarioButton (int scenarioId) {
		string seenKey = scenarioId > 40 ? "Ending" + (scenarioId - 40) : "Scenario" + scenarioId;
		if (PlayerPrefs.GetInt (seenKey) == 1) {
			PlayerPrefs.SetInt ("scenario_recoll_flag", scenarioId);
			SceneManager.LoadScene ("Scenario");
		}
	}
}
