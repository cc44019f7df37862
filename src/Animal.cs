using UnityEngine;
using System.Collections;

public class Animal : MonoBehaviour 
{
	#region fields

	/// <summary>
	/// Set false in Awake when a TossableItem is present; SetSilhouette does nothing for such
	/// animals.
	/// </summary>
	private bool isSummaryAnimal = true;//assume that an animal is part of an animal summary, unless it has the tossable item component used when you COMPLETE a level
	public enum SashTypes { None, Bronze, Silver, Gold, Plaidinum };
	private bool isStarted;
	private bool isSilhouette;
	public tk2dSprite sashSprite;
	public tk2dSprite reactionSprite;
	public tk2dSprite nonReactionSprite;
	private Color blackTrans = new Color(0, 0, 0, 0.5f);
	private string spritePrefix = string.Empty;
	public bool isHomebaseAnimal;
	private bool hasSlowTimeReactionOccurred;
	public AudioClip animalSound;
	private bool isSashInit;
	private bool isReactionInit;
	private bool isHatInit;//keeps track if the hat has been initialized - used for homebase and animal summary: since we dont know when sash/reaction gets initialized as we move about panels
	[HideInInspector]
	public bool destroySharedTextureOnDestroy = true;
	[HideInInspector]
	public bool wasSleepingStorage;
	public Transform animalEyes;

	//overrides
	public string overrideImageName = string.Empty;
	public Vector2 offsetPosition = Vector2.zero;
	bool reactionChangeInProgess;

	#endregion fields

	#region properties

	#endregion properties
	
	#region methods
	
	private void Awake()
	{
		//check to see if this is just a picture in a table on the map panel - one with no tossableItem script on it
		if(gameObject.GetComponent( typeof( TossableItem ) ) )
		{
			isSummaryAnimal = false;
		}

		// Only in-level animals listen for slow time; OnDestroy unsubscribes under the same
		// condition, so both checks must stay in step.
		if(!isSummaryAnimal && !isHomebaseAnimal)
		{
			//need to set listening here, need to be connected when a level has been failed, and you see the game camera zoom to a point - animal reaction will register for that event
			TimeManager.LumberTimeEntryEvent += ReactAnimalOnSlowtime;
		}

		// The atlas is loaded only when the shared material has no texture yet, so animals sharing
		// a material load it once. The path is "AnimalAtlases/" plus the object name or
		// overrideImageName, plus "Atlas", plus "_Low" on slower iOS devices, e.g.
		// "AnimalAtlases/FoxAtlas_Low".
		if(renderer.sharedMaterial.mainTexture == null)
		{
			string imageName = "AnimalAtlases/";
			if(overrideImageName == string.Empty)
			{
				imageName += name;
			}
			else
			{
				imageName += overrideImageName;
			}	
			imageName += "Atlas";
			
			if( Utilities.IsiOSSlower )
			{
				imageName += "_Low";
			}
				
			renderer.sharedMaterial.mainTexture = Resources.Load(imageName, typeof(Texture2D)) as Texture2D;
		}
		

	}

	
	// Use this for initialization
	void Start () 
	{
		if(isSashInit == false)
		{
			SetSash(SashTypes.None);
		}

		if(isReactionInit == false)
		{
			SetReaction(false);
		}
		
		// This branch runs only if the hat was already set, and it reapplies the saved hat.
		if(isHatInit == true)
		{
			//Ok, the hat init already occured
			Hat currentHat = SaveData.GetAnimalHat(this);
			SetHat(currentHat);
			isHatInit = true;
		}

		// SetSilhouette only recolors after Start, so a silhouette requested earlier is applied
		// here.
		isStarted = true;
		if(isSilhouette == true)
		{
			SetSilhouette(true);
		}
	}

	/// <summary>
	/// Plays once per animal; the reaction lasts float.MaxValue seconds, so it stays on until
	/// something else turns it off.
	/// </summary>
	private void ReactAnimalOnSlowtime()
	{
		if(!hasSlowTimeReactionOccurred)
		{
			AudioManager.Singleton.Play(animalSound);
			EnableReactionForTimePeriod(float.MaxValue);
			hasSlowTimeReactionOccurred = true;
		}
	}
	/// <summary>
	/// Runs on every enable, so moving between panels always shows the saved hat.
	/// </summary>
	void OnEnable()
	{
		SetHat(SaveData.GetAnimalHat(this));
	}

	private void OnDestroy()
	{
		// Clearing the shared texture affects every animal that uses the same material; Failure
		// turns this off.
		if(destroySharedTextureOnDestroy == true) renderer.sharedMaterial.mainTexture = null;

		if(!isSummaryAnimal && !isHomebaseAnimal)
		{
			TimeManager.LumberTimeEntryEvent -= ReactAnimalOnSlowtime;
		}
	}

	public bool IsReactionChangeInProgress()
	{
		return reactionChangeInProgess;
	}

	public void SetSash( SashTypes sashType )
	{
		isSashInit = true;

		// No sash means the animal has not been earned, so it becomes a silhouette.
		if( sashType == SashTypes.None )
		{	
			//no sash, just disable it
			sashSprite.gameObject.SetActive( false );
			SetSilhouette(true);
			return;
		}
		sashSprite.gameObject.SetActive( true );
		sashSprite.spriteId = GetSpriteIDForSash( sashType );
		SetSilhouette(false);
	}
	
	/// <summary>
	/// Ignored for in-level animals. Before Start the value is only stored, and Start applies it.
	/// </summary>
	public void SetSilhouette(bool enable)
	{
		if( isSummaryAnimal == false )
		{
			return;
		}
		
		isSilhouette = enable;
		if(isStarted)
		{
			if(isSilhouette == true)
			{
				GetComponent<tk2dSprite>().color = blackTrans;
				if(nonReactionSprite != null)
				{
					nonReactionSprite.color = blackTrans;
				}

			}
			else
			{
				GetComponent<tk2dSprite>().color = Color.white;
				if(nonReactionSprite != null)
				{
					nonReactionSprite.color = Color.white;
				}
			}
		}
	}
	
	/// <summary>
	/// This cast relies on AwardStatuses having the same order of values as SashTypes, starting
	/// with None.
	/// </summary>
	public void SetSashBasedOnAwardStatus( LevelDetailsObject.AwardStatuses awardStatus )
	{
		SetSash( (SashTypes)awardStatus );
	}

	public void SetReaction( bool isActive )
	{
		isReactionInit = true;
		CheckReactionChangeInProgress();
		SetReactionInternal(isActive);
	}

	private void SetReactionInternal( bool isActive )
	{
		if( reactionSprite != null )
		{
			reactionSprite.gameObject.SetActive( isActive );
		}
		if( nonReactionSprite != null )
		{
			nonReactionSprite.gameObject.SetActive( !isActive );
		}
	}

	/// <summary>
	/// Both the hat and its parent are toggled, so a parent holding the wrong hat is hidden. The
	/// choice is saved every time, even when unchanged.
	/// </summary>
	public void SetHat( Hat newHat )
	{
		AnimalHat[] hats = transform.GetComponentsInChildren<AnimalHat>(true);
		for( int i = 0; i < hats.Length; ++i )
		{
			bool enable = (hats[i].hatType == newHat);
			hats[i].transform.parent.gameObject.SetActive(enable);
			hats[i].gameObject.SetActive(enable);
		}
		
		SaveData.SetAnimalHat( this, newHat );
	}

	/// <summary>
	/// Steps forward from the current hat, wrapping around the enum, to the next hat with a
	/// quantity above zero. Reaching None removes the hat. Setting i to numHats ends the loop.
	/// </summary>
	public void CycleHats()
	{
		int numHats = System.Enum.GetValues( typeof( Hat ) ).Length;
		Hat currentHat = SaveData.GetAnimalHat(this);
		for( int i = 1; i < numHats; ++i )
		{
			Hat hat = (Hat)Mathf.Repeat((int)currentHat + i, numHats);
			//if we wrapped around without finding an owned hat then take the hat off
			if(hat == Hat.None)
			{
				SetHat(hat);
				break;
			}

			switch(hat)
			{
				case Hat.Classy:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatClassy);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Spooky:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatSpooky);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Pilgrim:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatPilgrim);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Holiday:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatHoliday);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Scarf:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatScarf);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Snowman:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatSnowman);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
				case Hat.Warm:
				{
					InventoryItem itemHat = InventoryManager.Instance.GetInventoryItem(InventoryType.HatWarm);
					if (itemHat.Quantity > 0)
					{
						SetHat(hat);
						i = numHats;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Taps are ignored while the animal is a silhouette.
	/// </summary>
	protected void ButtonHit(string message)
	{
		if (message == "clickAnimal" && isSilhouette == false)
		{
			EnableReactionForTimePeriod (0.4f);
		}
	}

	/// <summary>
	/// Does nothing when there is no reaction sprite or the reaction is already showing, so taps
	/// don't restart it.
	/// </summary>
	public void EnableReactionForTimePeriod(float time)
	{
		if( reactionSprite == null || reactionSprite.gameObject.activeInHierarchy == true )
		{
			return;
		}

		CheckReactionChangeInProgress();
		if( gameObject.activeInHierarchy == true )
		{
			StartCoroutine(WaitAndEnableReaction(time));
		}
	}

	/// <summary>
	/// StopAllCoroutines stops every coroutine on this component, not only the reaction timer.
	/// </summary>
	private void CheckReactionChangeInProgress()
	{
		if( reactionChangeInProgess == true )
		{
			//stop the currently running reaction
			StopAllCoroutines();
			reactionChangeInProgess = false;
		}
	}

	IEnumerator WaitAndEnableReaction( float waitTime )
	{
		reactionChangeInProgess = true;
		
		SetReactionInternal(true);
		reactionChangeInProgess = true;//SetReaction(true) --> CheckReactionChangeInProgress(); --> StopAllCoroutines() ---> SO after we set reaction to true the check for a reaction is still in progress, however, as we stopped all couroutines, and then continued to set reaction to false - there is never a "done" for the coroutine, therefore the reaction change is never NOT in progress.
		
		// Uses real time, so the delay still runs when the time scale is slowed.
		yield return StartCoroutine(Utilities.WaitForRealtime(waitTime));
		
		SetReactionInternal(false);
		reactionChangeInProgess = false;//SetReaction(false)--- > CheckReactionChangeInProgress(); --> checks if change still in progress - its not. skips stop all coroutines. set bool to false.
	}

	public void Failure(TossableItem tossItem)
	{
		//this is called explicity for certain animals once tossItem's against them have rolled - to make their reactions play (FROM their idle, or sleeping states)
		rigidbody.Sleep();
		// Keeps the shared atlas alive, since this animal may be destroyed while others still draw
		// with it.
		destroySharedTextureOnDestroy = false;

		if( reactionSprite )//illustrator had already made animals w/ bandages, ear guards etc, so we set the animal to the reaction state when this method is called
		{
			SetReaction( true );
		}

		AudioManager.Singleton.Play(Sounds.Singleton.specialBarNoVO[0]);
		GameCameraManager.Instance.ShakeAll();
		// Zooms to the eyes when they are set, otherwise to the animal itself.
		GameCameraManager.Instance.ZoomPoint( animalEyes == null ? transform : animalEyes );
		
		GamePlayStats.RecordAnimalHit();
	}

	/// <summary>
	/// The sash sprite is named after the body sprite plus the sash name, e.g. "Fox" + "Gold" gives
	/// "FoxGold". The prefix is cached on first use.
	/// </summary>
	private int GetSpriteIDForSash( SashTypes sashType )
	{
		if (spritePrefix == string.Empty)
		{
			spritePrefix = GetComponent<tk2dSprite>().GetCurrentSpriteDef().name;
		}

		return sashSprite.GetSpriteIdByName(spritePrefix + sashType.ToString());
	}
	
	#endregion methods
}
