/*
 * Watches the recorded input position and, once it comes within skunkScaredDistance, raises the
 * skunk's tail one time: it swaps the sprite and trades which colliders and triggers are active.
 * Smell spawns the smell prefab only on the first call, and Failure is one way to reach it.
 */
using UnityEngine;

public class Skunk : MonoBehaviour
{
    public float skunkScaredDistance = 1.5f;
    public GameObject smellPrefab;
    public tk2dSprite sprite;
    public Collider colliderToDisable;
    public Collider colliderToEnable;
    public Collider triggerToDisable;
    public Collider triggerToEnable;
    RecordRoute recordRoute;
    bool smellComplete = false;
    bool tailUp = false;

    void Awake()
    {
        // Awake needs an active object named InputRouteDemo that carries a RecordRoute.
        recordRoute = GameObject.Find("InputRouteDemo").GetComponent<RecordRoute>();
    }

    public void Failure(TossableItem tossItem)
    {
        Smell();
    }

    /// <summary>
    /// Makes the skunk smell bad (Should only happen the first time it is invoked)
    /// </summary>
    public void Smell()
    {
        if(!smellComplete && smellPrefab != null)
            Instantiate(smellPrefab, transform.position, Quaternion.identity);

        // The flag is set even when no prefab is assigned, so later calls never spawn one.
        smellComplete = true;
    }

    public void TailUp()
    {
        if(!tailUp)
        {
            sprite.spriteId = sprite.GetSpriteIdByName("skunk2");
            colliderToEnable.gameObject.SetActive(true);
            colliderToDisable.gameObject.SetActive(false);
            triggerToEnable.gameObject.SetActive(true);
            triggerToDisable.gameObject.SetActive(false);
            tailUp = true;
        }
    }

    void Update()
    {
        // After the tail is up, the distance is not checked again.
        if(tailUp)
            return;

        if (recordRoute.IsRecording() && Vector3.Distance(recordRoute.pos, transform.position) < skunkScaredDistance)
        {
            TailUp();
        }
    }
}
