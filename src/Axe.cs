using UnityEngine;
using System.Collections.Generic;

public class Axe : MonoBehaviour {	
	#region public members
	
	public Transform tip;
	public Transform target;
	
	/// <summary>
	/// Tip points are projected through this camera, so speed and direction are in screen pixels.
	/// </summary>
	public Camera camera3D;		// for velocity calculation
	
	public float depth;
	
	public float MaxAxeAngleOffset {
		get{
			return maxAxeAngleOffset;
		}
	}
	
	#endregion
	
	#region private members
	
	List<Vector3> axeTipPoints;
	List<float> axeTipPointTime;
	float timePassedSinceLastAxeTipPointRecorded = 0;
	
	Ray tempImpactAngle;

	/// <summary>
	/// Only exposed through MaxAxeAngleOffset; this class does not use it.
	/// </summary>
	float maxAxeAngleOffset = 20;
	
	/// <summary>
	/// Keeps 5 positions and 4 time gaps, one gap between each neighbouring pair.
	/// </summary>
	int numOfPoints = 5;
	
	/// <summary>
	/// Records a point at most about every 15 ms of frame time; slower frame rates record one per
	/// frame.
	/// </summary>
	float axePositionRecordTimeGap = 0.015f;
	#endregion
	
	public bool enableOveride = true;
	
	private void Awake()
	{	
		axeTipPoints = new List<Vector3>();
		axeTipPointTime = new List<float>();
	}
	
	private void OnEnable()
	{
		// clear rotation angle
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
		
		axeTipPoints.Clear();
		axeTipPointTime.Clear();
		timePassedSinceLastAxeTipPointRecorded = 0;
	}
	
	/// <summary>
	/// Starts a new swing from the tip's current position with no gap recorded yet.
	/// </summary>
	public void SetInit()
	{
		axeTipPoints.Clear();
		axeTipPointTime.Clear();
		axeTipPoints.Add(tip.position);
		timePassedSinceLastAxeTipPointRecorded = 0;
	}

	/// <summary>
	/// Called by player, don't use updatemanager for now
	/// </summary>
	public void ManualUpdate()
	{
		if(enabled && enableOveride) {
	
			timePassedSinceLastAxeTipPointRecorded += Time.deltaTime;
	
			// The gap stored is the actual time since the last point, so uneven frames still give
			// correct speed.
			if(timePassedSinceLastAxeTipPointRecorded > axePositionRecordTimeGap){
				
				AddTipPoint(tip.position, timePassedSinceLastAxeTipPointRecorded);
				
				timePassedSinceLastAxeTipPointRecorded = 0;
			}
			
		    RotateAxeToFollowMotion();
		}
	}
	
	/// <summary>
	/// Raises the draw gizmos event.
	/// </summary>
    public void OnDrawGizmos()
    {
		if (axeTipPoints != null) {
	        foreach (Vector3 v in axeTipPoints) {
	            Gizmos.DrawSphere(v, 0.02f);
	        }
		}
		
		Gizmos.DrawRay(tempImpactAngle);
    }
	
	void RotateAxeToFollowMotion()
    {	
    }
	
	void AddTipPoint (Vector3 hitPoint, float timeToHitPoint)
	{
		axeTipPointTime.Add(timeToHitPoint);
		axeTipPoints.Add(hitPoint);
		
		while (axeTipPoints.Count > numOfPoints) {
		
			axeTipPoints.RemoveAt(0);
		}
		
		// One fewer time than points, so each stored time matches one segment between points.
		while (axeTipPointTime.Count > numOfPoints - 1) {
			axeTipPointTime.RemoveAt(0);
		}
	}
	

    public void ManualAddImpactTipPoint(Vector3 hitPoint)
    {
		// Adds a point at the moment of impact, counting the time still pending plus this frame.
		AddTipPoint(hitPoint, this.timePassedSinceLastAxeTipPointRecorded + Time.deltaTime);
		timePassedSinceLastAxeTipPointRecorded = 0;
    }	
	/// <summary>
	/// Gets the axe movement 2d vector, this is 2d and in screen space thus must not use when damaging objects, is used for judging perfect aim
	/// </summary>
	/// <returns>
	/// Normalized 2D vector in screen space; zero while fewer than two points are recorded.
	/// </returns>
	public Vector3 GetAxeMovementAngle2DVector() {
		
		if (axeTipPoints.Count < 2)
			return Vector3.zero;
		
		List<Vector3> axeTipInScreenSpacePoints = new List<Vector3>();
		List<Vector3> axeTipInScreenSpacePointsDirections = new List<Vector3>();
		
		// convert 3d world space to 2d screen space
		foreach (Vector3 v in axeTipPoints) {
			axeTipInScreenSpacePoints.Add(camera3D.WorldToScreenPoint(v));
		}
		
        for (int i = 1; i < axeTipPoints.Count; i++)
        {
            // find the differenece between the points
            axeTipInScreenSpacePointsDirections.Add((axeTipInScreenSpacePoints[i] - axeTipInScreenSpacePoints[i-1]).normalized);
        }
		
		// Find average movement direection
		Vector3 averageDirectionInScreenSpace = axeTipInScreenSpacePointsDirections[0];
        for (int i = 1; i < axeTipInScreenSpacePointsDirections.Count; i++) {
            // A running pairwise average, so later segments weigh more: with 4 segments the last
            // counts 1/2 and the first 1/8.
            averageDirectionInScreenSpace = (averageDirectionInScreenSpace.normalized + axeTipInScreenSpacePointsDirections[i].normalized) / 2;
        }
		
		//  add last point as origin of debud ray cast
		tempImpactAngle = new Ray(axeTipPoints[axeTipPoints.Count - 1], averageDirectionInScreenSpace.normalized);
		
		return averageDirectionInScreenSpace;
	}
	
	/// <summary>
	/// Gets the axe movement angle 2d. in screen space for debug purposes
	/// </summary>
	/// <returns>
	/// The axe movement angle 2d.
	/// </returns>
	public float GetAxeMovementAngle2D() {
		
		return Vector3.Angle(GetAxeMovementAngle2DVector(), Vector3.right);
	}
	
	public float GetDistanceTraveled() {
		
		float distanceTravlled = 0;
		
		List<Vector3> axeTipInScreenSpacePoints = new List<Vector3>();
		
		// convert 3d world space to 2d screen space
		foreach (Vector3 v in axeTipPoints) {
			axeTipInScreenSpacePoints.Add(camera3D.WorldToScreenPoint(v));
		}
		
	    // Screen-space z is dropped by Vector2.Distance, so depth change adds nothing.
	    for (int i = 1; i < axeTipPoints.Count; i++)
	    {
	        // find the differenece between the points
	        distanceTravlled += Vector2.Distance(axeTipInScreenSpacePoints[i-1], axeTipInScreenSpacePoints[i]);
	    }
	
		return distanceTravlled;
	}
	
	public float GetTimeTaken() {
		float timeElpased = 0;
		foreach (float f in axeTipPointTime) {
			timeElpased += f;
		}
		return timeElpased;
	}
	public float GetCurrentSpeed() {
		// Pixels per second; with no recorded times this divides by zero.
		return this.GetDistanceTraveled() / this.GetTimeTaken();
	}
	
	public bool DoesPreviousPointsExist()
	{
		return !(axeTipPoints.Count == 0);
	}
	
	public Vector3 GetLastAxeTipPosition()
	{
		// Throws when no points exist; check DoesPreviousPointsExist first.
		return axeTipPoints[axeTipPoints.Count - 1];
	}
	
}
