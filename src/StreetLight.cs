/*
 * A pooled street light that stands fixed until hit hard, then becomes a physics body, is knocked
 * over and returns to its pool four seconds later.
 */
using UnityEngine;

public class StreetLight : MonoBehaviour
{
	public bool recycleFlag = false;
	public BuildingPool objPool;
	void OnEnable ()
	{
		if(this.rigidbody != null)
		{
			Destroy (this.rigidbody);
		}
		recycleFlag = false;
	}
	
	void OnCollisionEnter (Collision other)
	{
		// A sqrMagnitude above 64 means a relative speed above 8.
		if (other.relativeVelocity.sqrMagnitude > 64)
		{
			if(this.rigidbody == null)
			{this.gameObject.AddComponent<Rigidbody>();}
			
			this.rigidbody.AddForceAtPosition(other.relativeVelocity*30,other.contacts[0].point);
			if(!recycleFlag)
			{
				recycleFlag = true;
				Invoke ("RecycleDelay",4);
			}
		}
	}
	
	void RecycleDelay ()
	{
		objPool.RecycleObj (this.gameObject);
	}
}
