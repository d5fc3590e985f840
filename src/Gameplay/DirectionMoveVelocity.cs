/*
 * Flies a 2D projectile at constant speed, either along a given direction or toward a destination
 * point. The flight ends when the projectile falls below a ground height or when its lifetime runs
 * out. Each Init call registers a position callback. When the flight ends, the inspector event
 * fires first and the callback then receives the current position. Update keeps calling the end
 * handler on every frame that the condition holds, until the component or object is disabled.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	/// <summary>
	/// Direction move velocity.
	/// </summary>
	public class DirectionMoveVelocity : MonoBehaviour
	{
		[SerializeField]
		protected Transform myTranform;

		[SerializeField]
		protected Rigidbody2D myRigid2D;

		[SerializeField]
		protected float speedBullet = 8f;

		[SerializeField]
		protected float groundHeight = -1.75f;
		
		[SerializeField]
		protected float timeLife = 3;

		[SerializeField]
		protected UnityEvent onTriggerEnter;
        
		public Action<Vector3> onStopAtPosition;


		public void Init(Transform parent, float groundY, Action<Vector3> callback)
		{
			myTranform.parent = parent;
			groundHeight = groundY;
			// The += adds to any earlier subscriber, so each repeated Init call registers the
			// callback once more.
			onStopAtPosition += callback;
		}
		
		public void Init(Action<Vector3> callback)
		{
			myTranform.parent = null; //Insure the arrow is the root of pool.
			onStopAtPosition += callback;
		}
        
		public virtual void SetMoveDirection(Vector3 startPosition, Vector3 direction, float timeLife)
		{
			this.timeLife = timeLife;
			myTranform.position = startPosition;
            
			gameObject.SetActive(true);
			enabled = true;
			myRigid2D.velocity = direction.normalized * speedBullet;
		}
		
		public virtual void SetMoveToDestination(Vector3 startPosition, Vector3 dest, float timeLife)
		{
			this.timeLife = timeLife;
			myTranform.position = startPosition;
            
			gameObject.SetActive(true);
			enabled = true;

			// No vertical offset is added here. For example, start (0,0) and dest (0,-4) give
			// velocity (0,-8) at the default speed.
			Vector3 direction = dest - startPosition;
			myRigid2D.velocity = direction.normalized * speedBullet;
		}

		protected virtual void Update()
		{
			// The lifetime counts down by scaled frame time. With timeLife 3, the end handler
			// first runs after about three seconds.
			timeLife -= Time.deltaTime;
			if (myTranform.position.y < groundHeight || timeLife <= 0)
			{
				OnTriggerEnter2D();
			}
		}
		
		/// <summary>
		/// Invokes the inspector event before passing the current position to the code-side
		/// callbacks, so both see the same frame's position.
		/// </summary>
		protected virtual void OnTriggerEnter2D()
		{
			if (onTriggerEnter != null)
			{
				onTriggerEnter.Invoke();
			}

			if (onStopAtPosition != null)
			{
				onStopAtPosition(myTranform.position);
			}
		}
		
		protected virtual void DisableObject()
		{
			gameObject.SetActive(false);
		}
	}
}
