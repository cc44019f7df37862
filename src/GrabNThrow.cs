using UnityEngine;

public class GrabNThrow : MonoBehaviour {
	
	public Camera gameCamera;
	public GameObject shadowProjector;

	RaycastHit hit;
	Ray ray;
	Vector3 lastVelocity;
	Vector3 lastPosition = Vector3.zero;

	// Settings

	public Vector3 magnifiers;
	public float camdist=0.5f, minToThrow=0.1f, forwardForce=100;
	public GameObject target;

	public enum States {
		SEARCHING,
		HOLDING,
		LOG
	};

	public States state;

	GameObject log;
	GameObject current;
	
	// Use this for initialization
	void Start () {
	
	
		
	}
	
	// Update is called once per frame
	void Update () {

		// The target sweeps between x = -5 and 5 following a sine of the time since load.
		target.transform.position = 
			new Vector3 (
				Mathf.Sin ( Time.timeSinceLevelLoad )*5,
				target.transform.position.y,
				target.transform.position.z
				);

		switch(state){
		case States.SEARCHING:
			if (Input.GetMouseButtonDown(0))
			{
				// ray (the mouse) to world
				ray = Camera.main.ScreenPointToRay (Input.mousePosition);

				// Every hit within 100 units is checked, so the last matching object in the list
				// decides the state.
				RaycastHit[] hits = Physics.RaycastAll(ray, 100);
				foreach( RaycastHit h in hits ) {

					print ("Hit: "+h.transform.name);
					
					if(h.transform.name == "Squirrel"){
						
						// pick up the squirrel
						current = h.transform.gameObject;
						
						state = States.HOLDING;
						
						current.rigidbody.isKinematic = true;
						
						lastPosition = current.transform.position;
						
						// The shadow is parented to the held squirrel and pointed straight down so
						// it follows it.
						shadowProjector.transform.parent = current.transform;

						shadowProjector.transform.localPosition = new Vector3(0,0,0);

						shadowProjector.transform.rotation = Quaternion.Euler(new Vector3(90,0,0));

					} else if(h.transform.name == "LogSplitA"){
						log =  h.transform.gameObject;
						state = States.LOG;
						log.rigidbody.isKinematic = true;
					}

				}

			}
			
			break;
		case States.HOLDING:
			
	
			// move the held object with the mouse

			Vector3 mpos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camdist));
			
			current.transform.position = new Vector3(mpos.x, mpos.y, current.transform.position.z);
			
			// This is the current position minus the previous one, so moving the mouse upward
			// makes y positive.
			lastVelocity =  current.transform.position - lastPosition;
			
			if (Input.GetMouseButtonUp(0))
			{

				current.rigidbody.isKinematic = false;
				
				state = States.SEARCHING;
				
				// base throw off of last move speed (on mouseup)
				if(lastVelocity.y >= minToThrow){
					Vector3 tothrow = new Vector3(lastVelocity.x * magnifiers.x, lastVelocity.y * magnifiers.y, forwardForce);
					current.rigidbody.AddForce(tothrow);
				}
				
				current = null;
				
			} else {
				
				// Updated only while holding, so lastVelocity covers a single frame.
				lastPosition = current.transform.position;
				
			}
			
			
			break;
			
		case States.LOG:
			
			Vector3 mmpos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camdist));			
			
			log.transform.position = new Vector3(mmpos.x, mmpos.y, log.transform.position.z);
			
			// release the log on mouseup
			if (Input.GetMouseButtonUp(0))
			{
				log.rigidbody.isKinematic = false;
				state = States.SEARCHING;
			}
			
			
			break;
		}
		
	}


	void OnGUI ()
	{
		// Reload the scene.
		if (GUILayout.Button ("Reset"))
		{
			Application.LoadLevel("AnimalSkeeball");
		}
	}
}
