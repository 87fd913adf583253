/*
 * Treats all child particle systems as one effect. Awake records each system's start size, and
 * later resizing scales from those recorded values by a factor tied to the turn. The systems play
 * and stop together, and the object can be moved under a new parent and destroyed after a delay.
 */
using UnityEngine;

public class CriticalNoticeEffectView : MonoBehaviour {

	private ParticleSystem[] particleArray;
	private float[] defaultStartSizeArray;

	void Awake() {
		particleArray = base.gameObject.GetComponentsInChildren<ParticleSystem>();
		if (particleArray != null && particleArray.Length > 0) {
			defaultStartSizeArray = new float[particleArray.Length];
			for (int i = 0; i < particleArray.Length; i++) {
				defaultStartSizeArray[i] = particleArray[i].startSize;
			}
		}
	}

	public void UpdateParticleSize(int turn, int defaultCriticalTurn = 2) {
		// The factor grows as turn drops below defaultCriticalTurn. Example with the default 2:
		// turn 2 or more gives 1, turn 1 gives 2, and turn 0 or less gives 3.
		int penalty = 1 + Mathf.Clamp(defaultCriticalTurn - turn, 0, defaultCriticalTurn);

		if (defaultStartSizeArray != null && defaultStartSizeArray.Length > 0) {
			for (int i = 0; i < defaultStartSizeArray.Length; i++) {
				// Sizes are scaled from the values recorded in Awake, so repeated calls do not
				// compound.
				particleArray[i].startSize = defaultStartSizeArray[i] * penalty;
			}
		}
	}

	public void Play() {
		if (particleArray != null) {
			foreach (ParticleSystem system in particleArray) {
				system.Play();
			}
		}
	}

	public void Stop() {
		if (particleArray != null) {
			foreach (ParticleSystem system in particleArray) {
				system.Stop();
			}
		}
	}

	/// <summary>
	/// If nextParent is given, the object moves under it first. Destruction happens after time
	/// seconds through the delay action.
	/// </summary>
	public void DelayDestroy(Transform nextParent, float time) {
		if (nextParent != null) {
			transform.parent = nextParent;
		}

		QUABERENActionDelay.Action(time).Play(() => {
			Destroy(this.gameObject);
		});
	}
}
