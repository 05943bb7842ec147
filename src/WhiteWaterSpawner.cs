/*
 * Spawns whiteWaterPrefab at one fixed world point every spawnTimer seconds, the first one
 * interval after Start.
 */
using UnityEngine;

public class WhiteWaterSpawner : MonoBehaviour {
	
	public GameObject whiteWaterPrefab;
	
	public float spawnTimer;
	
	private float countdown;
	
	void Start () {
		countdown = spawnTimer;
	}
	
	void Update () {
		countdown -= Time.deltaTime;
		if(countdown <= 0) {
			Instantiate(whiteWaterPrefab, new Vector3(108, 1.4F + 0.5F, 50), Quaternion.Euler(new Vector3(90, 180, 0)));
			// Resetting rather than adding drops any overshoot, so each gap runs slightly past
			// spawnTimer.
			countdown = spawnTimer;
		}
	}
}
