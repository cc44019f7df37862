/*
 * A named group of toss objects with a delay; Clone copies id and delayTime and gives the copy its
 * own list, filled with each TossObject's Clone.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupTossObject
{
	public string id;
	public float delayTime;
	public List<TossObject> tossObjList;
	
	
	public GroupTossObject ()
	{
	}
	
	// Clone
	public GroupTossObject Clone()
	{
		GroupTossObject instance = new GroupTossObject();
		List<TossObject> tempTossObjList = new List<TossObject>();
		
		for(int i=0; i<tossObjList.Count; i++)
		{
			tempTossObjList.Add(tossObjList[i].Clone());
		}
		
		instance.id = this.id;
		instance.delayTime = this.delayTime;
		instance.tossObjList = tempTossObjList;
		
		return instance;
	}
}
