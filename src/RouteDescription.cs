/*
 * Builds a route as a list of points with a running total length, plus the items split along it.
 * Each split item is paired with how many points existed when it was split.
 */
using UnityEngine;
using System.Collections.Generic;

public class RouteDescription{
	public float overallDistance = 0;
	public List<Vector3> points = new List<Vector3>();
	public List<TossableItem> logsSplit = new List<TossableItem>();
	public List<int> logsSplitPointCount = new List<int>();

	public void AddPoint(Vector3 pos){
		// Only a second or later point adds length; the first point leaves overallDistance at 0.
		if (points.Count > 0){
			float thisDist = Vector3.Distance(pos, points[points.Count-1]);
			overallDistance += thisDist;
		}
		
		points.Add(pos);
	}
	
	public List<Vector3> GetPoints(){return points;}

	public void AddSplitLog(TossableItem tossItem){
		logsSplit.Add(tossItem);
		// Keeps the lists parallel: split i happened after the first logsSplitPointCount[i]
		// points.
		logsSplitPointCount.Add(points.Count);
	}

	public List<TossableItem> GetLogsSplit(){return logsSplit;}

	public override string ToString(){
		return "[RouteDescription] points: " + points.Count + ", logs split: " + logsSplit.Count;
	}
}
