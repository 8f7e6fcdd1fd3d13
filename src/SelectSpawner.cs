using UnityEngine;

/// <summary>
/// Spawns the men (FundSource prefabs) as its own children, one each time ManSpawnTimeManager's
/// countdown runs out while there is room for ManSpawnTimeManager.maxMen, and all at once during a
/// fever. Hiding this object hides every man.
/// </summary>
public class SelectSpawner : MonoBehaviour {
	public string REST_SPAWN_TIME = "restSpawnTime";
	public int spawnInterval;
	public int restSpawnNumber;

	[SerializeField] private ManSpawnTimeManager manSpawnTimeManager;
	[SerializeField] private FeverController feverController;
	[SerializeField] private float spawnWidth = 2.5f;
	[SerializeField] private float spawnHeight = 3f;

	void Update () {
		restSpawnNumber = manSpawnTimeManager.maxMen - transform.childCount;
		if (feverController.isFever) {
			UpdateManNumber (restSpawnNumber);
		} else if (spawnInterval <= 0 && restSpawnNumber > 0) {
			UpdateManNumber (1);
			manSpawnTimeManager.ResetSpawnTime ();
			spawnInterval = manSpawnTimeManager.restSpawnTime;
		}
	}

	/// <summary>
	/// Spawns that many men at once, as far as there is room.
	/// </summary>
	public void UpdateManNumber(int number) {
		for (int i = 0; i < number && transform.childCount < manSpawnTimeManager.maxMen; i++) {
			Vector3 position = transform.position + new Vector3 (Random.Range (-spawnWidth, spawnWidth), Random.Range (-spawnHeight, spawnHeight), 0);
			GameObject man = (GameObject)Instantiate (Resources.Load ("Prefabs/FundSource/" + Random.Range (1, 26)), position, transform.rotation);
			man.transform.parent = transform;
		}
	}
}
