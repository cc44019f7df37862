/*
 * A pooled hit pop that shows a random sprite, plays its pop animation at real-time speed and
 * drifts upward for 1.5 s of real time. It then returns to its pool, or is destroyed without one.
 */
using UnityEngine;
using System.Collections;

public class PopHitEffect : MonoBehaviour
{
	private const string hudPopAnimationName = "SplitHUDPop";

	public tk2dSprite popSprite;
	public GameObject pop;
	public Transform t;
	public string[] names;
	
	/// <summary>
	/// Shared by every instance, so two pops in a row never pick the same sprite when there is more
	/// than one.
	/// </summary>
	private static int lastSpriteID = -1;
	
	private Animation popAnimation;
	private AnimationState popAnimationState;

	private GameObjectPool gameObjPool;
	private bool isStarted = false;
	
	public void InitPool(GameObjectPool gameObjPool)
	{
		this.gameObjPool = gameObjPool;
	}
	
	void OnEnable()
	{
		if(isStarted)
			StartCoroutine(Run());
	}

	// Use this for initialization
	void Start ()
	{
		isStarted = true;
		StartCoroutine(Run());
	}
	
	IEnumerator Run()
	{
		int randomNum = Random.Range(0, names.Length);
		// A repeat of the last pick moves one step on, wrapping: with three names and last pick 2,
		// a roll of 2 becomes 0.
		if(randomNum == lastSpriteID)
		{
			randomNum++;
			if(randomNum >= names.Length)
				randomNum = 0;
		}
		lastSpriteID = randomNum;
		
		popSprite.spriteId = randomNum;
		popSprite.color = Color.white;

		popAnimation = pop.animation;
		popAnimationState = popAnimation[hudPopAnimationName];
		popAnimation.Play(hudPopAnimationName);
		
		float startTime = Time.realtimeSinceStartup;
		while((Time.realtimeSinceStartup - startTime) < 1.5f)
		{
			// The rise uses scaled deltaTime, so it slows with time scale while the 1.5 s limit
			// does not.
			transform.Translate(new Vector3(0f, 0.4f*Time.deltaTime, 0f));
			yield return null;
		}
		if(gameObjPool != null)
			gameObjPool.Release(gameObject);
		else
			Destroy(gameObject);
	}
	
	void Update ()
	{
		if(popAnimation != null)
		{
			// Divides out the time scale so the animation plays at real speed, e.g. timeScale 0.25
			// gives speed 4; at 0 it is held still.
			if (Time.timeScale != 0)
				popAnimationState.speed = 1f/Time.timeScale;
			else
				popAnimationState.speed = 0f;
		}
	}
}
