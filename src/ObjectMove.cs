/*
 * Base for horizontally scrolling sprites. Awake caches the SpriteRenderer, Start copies speed
 * into speedChange and lets the subclass set startPos and endPos. Update then moves the object
 * left by speedChange units per second until the game is over, and subclasses decide what happens
 * at endPos.
 */
using UnityEngine;

public class ObjectMove: MonoBehaviour {
	
	public float speed = 1;
	
	protected float startPos;
	protected float endPos;
	
	protected SpriteRenderer spriteRender;
	
	/// <summary>
	/// Actual scroll speed; subclasses raise it above speed at higher levels.
	/// </summary>
	protected float speedChange = 1;
	
	protected ObjectMove ()
	{
	}
	
	// Use this for initialization
	protected virtual void Start ()
	{
		speedChange = speed;
		
		SetStartPosAndEndPos ();
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		if (!GameController.Instance.GameOver) {
			// Time.deltaTime is zero while Time.timeScale is 0, so pausing also stops scrolling.
			transform.localPosition -= new Vector3 (Time.deltaTime * speedChange, 0, 0);
		}
	}
	
	protected virtual void SetStartPosAndEndPos ()
	{
	}
	
	protected virtual void Awake ()
	{
		spriteRender = GetComponent<SpriteRenderer> ();
	}
}
