/*
 * Raises inspector-configured events when an object with a Rigidbody, whose tag is in the filter
 * list, touches or overlaps this object. Collisions feed onCollision and trigger overlaps feed
 * onTrigger, both on the first contact and on every physics step the contact lasts. Before each
 * run, the first parameter of every delegate is set to the other GameObject, so handlers receive
 * the object that caused the event.
 */
using UnityEngine;

using System.Collections.Generic;

public class CollisionNotify : MonoBehaviour 
{
	public string[] collisionFilterTags;

    /// <summary>
    /// Every delegate in either list needs at least one parameter, since parameters[0] is written
    /// before each execution.
    /// </summary>
    public List<EventDelegate> onCollision = new List<EventDelegate>();
    public List<EventDelegate> onTrigger = new List<EventDelegate>();

    void Start()
    {
		Debug.LogError("Implement Collision/Trigger Exit before use!");
    }

	void OnCollisionEnter(Collision other)
	{
		// Contacts with colliders that have no Rigidbody are ignored.
		if (other.rigidbody)
		{
			foreach (string collisionFilterTag in collisionFilterTags)
			{
				if (other.gameObject.CompareTag(collisionFilterTag))
				{
                    foreach (EventDelegate collisionEvent in onCollision)
					{
                        collisionEvent.parameters[0].obj = other.gameObject;
                    }

                    EventDelegate.Execute(onCollision);
					// Stops after the first matching tag, so an object matching several filter
					// tags fires the events only once per call.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Runs every physics step while contact continues, so handlers fire repeatedly for as long as
	/// the objects touch.
	/// </summary>
	void OnCollisionStay(Collision other)
	{
        if (other.rigidbody)
        {
			foreach (string collisionFilterTag in collisionFilterTags)
			{
				if (other.gameObject.CompareTag(collisionFilterTag))
				{
                    foreach (EventDelegate collisionEvent in onCollision)
					{
                        collisionEvent.parameters[0].obj = other.gameObject;
                    }

                    EventDelegate.Execute(onCollision);
					break;
				}
			}
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only a Rigidbody on the collider's own GameObject counts here.
        if (other.GetComponent<Rigidbody>())
        {
            foreach (string collisionFilterTag in collisionFilterTags)
            {
                if (other.gameObject.CompareTag(collisionFilterTag))
                {
                    foreach (EventDelegate triggerEvent in onTrigger)
                    {
                        triggerEvent.parameters[0].obj = other.gameObject;
                    }

                    EventDelegate.Execute(onTrigger);
                    break;
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Rigidbody>())
        {
            foreach (string collisionFilterTag in collisionFilterTags)
            {
                if (other.gameObject.CompareTag(collisionFilterTag))
                {
                    foreach (EventDelegate triggerEvent in onTrigger)
                    {
                        triggerEvent.parameters[0].obj = other.gameObject;
                    }

                    EventDelegate.Execute(onTrigger);
                    break;
                }
            }
        }
    }
}
