/*
 * A pooled failure pop that resets to full opacity, fades out over 0.4 s of real time, then
 * returns to its pool or is destroyed when it has none.
 */
using UnityEngine;

public class PopFailure : MonoBehaviour
{
	public GameObject pop;

	private GameObjectPool gameObjPool;
	private bool isStarted = false;

	public void InitPool(GameObjectPool gameObjPool)
	{
		this.gameObjPool = gameObjPool;
	}

	void OnEnable()
	{
		// Start handles the first activation; this reruns Run only when the object is reactivated
		// later.
		if(isStarted)
			Run();
	}

	// Use this for initialization
	void Start ()
	{
		isStarted = true;
		Run();
	}
	
	void Run()
	{
		Color renderColor = pop.renderer.material.color;
		renderColor.a = 1f;
		pop.renderer.material.color = renderColor;
		
		iTween.FadeTo(pop, iTween.Hash(
										"time", 0.4f,
										"alpha", 0,
										"ignoretimescale", true,
										"oncomplete", "DestroyPop",
										"oncompletetarget", this.gameObject));
	}
	
	void DestroyPop() 
	{
		if(gameObjPool == null)
			Destroy(gameObject);
		else
			gameObjPool.Release(gameObject);
	}
}
