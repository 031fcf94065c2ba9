/*
 * Pushes overlapping circles apart by adding to each follower's responseVector, and also pushes
 * them away from the tram when it is on. Every ordered pair is checked, so each member of an
 * overlapping pair gets its own push. Followers tagged ZOMBIE that touch the tram also take
 * damage.
 */
using UnityEngine;

public static class SoftCollisions
{
	public static void doSoftCollision(SOLTEBEXWaypointFollower[] waypointFollowers)
	{
		for(int i = 0; i < waypointFollowers.Length; i++)
		{
			for(int j = 0; j < waypointFollowers.Length; j++)
			{
				if(i!=j)
				{
					//Circle out of bounding box collision
					float distance = Vector3.Distance(waypointFollowers[i].position, waypointFollowers[j].position);
					float radiusCombined = waypointFollowers[i].radius + waypointFollowers[j].radius;
					
					if(distance<radiusCombined)
					{
						// Push is twice the overlap: radii 0.6 and 0.6 at distance 1.0 overlap by
						// 0.2 and give a push of 0.4 away from the other follower.
						waypointFollowers[i].responseVector += (waypointFollowers[i].position-waypointFollowers[j].position).normalized * (radiusCombined - distance) * 2;
					}
				}
			}
			
			//Add tram collision
			if(SOLTEBEXTram.isOn())
			{
				Vector3 tramPosition = SOLTEBEXTram.getTramPosition();
				float radiusCombined = waypointFollowers[i].radius + 1f; //Trams have a radius of 1
				
				float distance = Vector3.Distance(waypointFollowers[i].position, tramPosition);
				
				if(distance<radiusCombined)
				{
					waypointFollowers[i].responseVector += (waypointFollowers[i].position-tramPosition).normalized * (radiusCombined - distance) * 2;
					
					// This damage repeats on every call while a zombie overlaps the tram, so it
					// runs once per frame during contact.
					if (waypointFollowers[i].tag == "ZOMBIE")
						((IDamageReciever)waypointFollowers[i]).OnRecieveDamage(10);
				}
			}
		}
	}
}
