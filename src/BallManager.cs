/*
 * Base lifecycle for the player ball. Start caches the AudioManager from the object tagged
 * Persistent. KillPlayer runs the death sequence once, using isAlive as a guard: it detaches the
 * listed transforms, spawns the death effect, tells LevelManager and destroys the ball.
 */
using UnityEngine;

public class BallManager : MonoBehaviour {
	[TextAreaAttribute(0,4)]
	public string description = string.Empty;
	public GameObject deathEffect;
	public GameObject spawnEffect;
	public Transform[] unparentOnDeath;
	private AudioManager sound;

	protected bool isAlive = true;

	public virtual void Start () {
		sound = GameObject.FindWithTag("Persistent").GetComponent<AudioManager>();
	}

	void Update () {
	
	}

	private void UnparentStuff() {
		foreach(Transform t in unparentOnDeath) {
			// Detached objects outlive the ball and are destroyed three seconds later.
			t.parent = null;
			Destroy(t.gameObject, 3f);
		}
	}

	public virtual void KillPlayer(bool respawnMenu = false) {
		if (!isAlive) return;
		sound.PlayPlayerDeath();
		isAlive = false;
		Debug.Log("Player Died");
		UnparentStuff();
		GameObject effect = Instantiate(deathEffect, transform.position, Quaternion.identity);
		Destroy(effect, 5f);
		GameObject.Find("LevelManager").GetComponent<LevelManager>().PlayerDied();
		Destroy(gameObject);
	}
}
