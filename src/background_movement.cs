/*
 * Scrolls this object by speed × direction every second and wraps it once its local x falls below
 * -1366. It can move the main camera by the same amount.
 */
using UnityEngine;

public class background_movement : MonoBehaviour 
{

	public bool isLinkedToCamera;
	public Vector2 speed = new Vector2(2, 2);
	public Vector2 direction = new Vector2(-1, 0);
	
	private Vector3 movement;

	void Update() 
	{
		movement = new Vector3(speed.x * direction.x, speed.y * direction.y, 0);
		
		// The wrap check runs before this frame's move, so the jump back to 2675 happens one frame
		// after the object crosses -1366.
		if(transform.localPosition.x < -1366f)
		{
			Vector3 thisPos = transform.localPosition;
			thisPos.x = 2675f;
			transform.localPosition = thisPos;
		}
		
		movement *= Time.deltaTime;
		
		transform.Translate(movement);
		
		if(isLinkedToCamera)
		{
			Camera.main.transform.Translate(movement);
		}
	}
}
