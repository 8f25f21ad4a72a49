using System;
using UnityEngine;

[Serializable]
public class PersonAnimation : MonoBehaviour
{
	public PersonAnimation()
	{
		this.speed = 1.5F;
	}

	public float speed;
	public Vector3 destination;
	public bool isWalking;
	/// <summary>
	/// Sets the person walking to point, at speed units a second, until it stands there.
	/// </summary>
	public virtual void carReached(Vector3 point)
	{
		this.destination = point;
		this.isWalking = true;
	}

	public virtual void Update()
	{
		if (this.isWalking)
		{
			Vector3 toDestination = this.destination - this.transform.position;
			float stepLength = this.speed * Time.deltaTime;
			if (!(toDestination.magnitude > stepLength))
			{
				this.transform.position = this.destination;
				this.isWalking = false;
			}
			else
			{
				this.transform.position = this.transform.position + toDestination * (stepLength / toDestination.magnitude);
			}
		}
	}
}
