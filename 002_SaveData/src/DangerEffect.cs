/*
 * On Start, tints the widget red and animates it in from a random side position. The current world
 * position becomes the target, and the object jumps to a start point offset left (upper) or right
 * (lower). Two iTween moves are then queued: one into the target after delayTime, and one out to a
 * second random point after finishTime. Both delays are offset in proportion to the target's X.
 */
using UnityEngine;

public class DangerEffect : MonoBehaviour
{
	public float positionFrom_X;
	public float positionFrom_Y;
	public float positionTo_X;
	public float positionTo_X2;
	public float positionTo_Y;
	public float positionTo_Y2;
	float delayTime;
	UISprite currentAlpha;
	public bool upper = true;
	float movingTime = 0.5f;
	float finishTime = 2.5f;
	
	void Start()
	{
		UIWidget color = GetComponent<UIWidget>();
		color.color = new Color(1.0f, 0.0f, 0.0f, 1.0f);

		// The position the object was placed at becomes the point it settles on.
		positionTo_X = transform.position.x;
		positionTo_Y = transform.position.y;
		
		// Upper effects start left of the target and leave to the right, and lower effects do the
		// reverse. Y offsets are +0.4 for upper and -0.56 for lower.
		if (upper)
		{
			positionFrom_X = positionTo_X - 2.0f * Random.Range(1.0f, 1.5f);
			positionTo_X2 = positionTo_X + 2.0f * Random.Range(1.0f, 1.5f);
			// The delay scales with -x. Example: target x = -2 and a random factor of 1.2 gives
			// delayTime 1.2, so targets further left start later.
			delayTime += positionTo_X / 2.0f * (-1.0f) * Random.Range(1.0f, 1.5f);
			finishTime += positionTo_X / 2.0f * (-1.0f) * Random.Range(1.0f, 1.5f);
			positionFrom_Y = positionTo_Y * Random.Range(-2.0f, 2.0f) + 0.4f;
			positionTo_Y2 = positionTo_Y * Random.Range(-2.0f, 2.0f) + 0.4f;
		}
		else
		{
			positionFrom_X = positionTo_X + 2.0f * Random.Range(1.0f, 1.5f);
			positionTo_X2 = positionTo_X - 2.0f * Random.Range(1.0f, 1.5f);
			// Here the delay scales with +x, so targets further right start later.
			delayTime += positionTo_X / 2.0f * Random.Range(1.0f, 1.5f);
			finishTime += positionTo_X / 2.0f * Random.Range(1.0f, 1.5f);
			positionFrom_Y = positionTo_Y * Random.Range(-2.0f, 2.0f) - 0.56f;
			positionTo_Y2 = positionTo_Y * Random.Range(-2.0f, 2.0f) - 0.56f;
		}
		
		// Z is forced to 0 at the start point.
		this.transform.position = new Vector3(positionFrom_X, positionFrom_Y, 0);
		iTween.MoveTo(this.gameObject, iTween.Hash("x", positionTo_X, "y", positionTo_Y, "time", movingTime, "delay", delayTime, "easetype", iTween.EaseType.easeInOutExpo));
		iTween.MoveTo(this.gameObject, iTween.Hash("x", positionTo_X2, "y", positionTo_Y2, "time", movingTime, "delay", finishTime, "easetype", iTween.EaseType.spring));
	}
	
	void Update()
	{
	}
}
