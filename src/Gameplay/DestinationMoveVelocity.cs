/*
 * Launches a 2D projectile from a start point toward a target by setting a Rigidbody2D velocity.
 * It raises a UnityEvent once its height drops below a ground line. FadeOutOnHitGround halts it by
 * disabling this component, its collider and its velocity.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	/// <summary>
	/// Destination move velocity.
	/// </summary>
	public class DestinationMoveVelocity : MonoBehaviour
	{
		[SerializeField]
		protected Transform myTranform;

		[SerializeField]
		protected Rigidbody2D myRigid2D;

		[SerializeField]
		protected BoxCollider2D myBox2D;
        
		[SerializeField]
		private float speedBullet = 8f;
		[SerializeField]
		private float groundHeight = -1.75f;

		[SerializeField]
		protected UnityEvent onBulletContact;
		
		public void Init()
		{
			myTranform.parent = null; //Insure the arrow is the root of pool.
		}
        
		public virtual void SetMoveToTarget(Vector3 targetPosition, Vector3 startPosition)
		{
			myTranform.position = startPosition;
            
			gameObject.SetActive(true);
			myBox2D.enabled = true;
			enabled = true;
			
			// Adds 1 to the y offset, so the shot aims one unit above the target. For example,
			// start (0,0) and target (3,-1) give direction (3,0), which is velocity (8,0) at the
			// default speed.
			Vector2 direction = new Vector2(targetPosition.x - startPosition.x, targetPosition.y - startPosition.y + 1f);
			myRigid2D.velocity = direction.normalized * speedBullet;
		}

		private void Update()
		{
			// Raises the event on every frame spent below groundHeight until something disables
			// this component, as FadeOutOnHitGround does.
			if (myTranform.position.y < groundHeight)
			{
				OnBulletContact();
			}
		}
		
		public virtual void FadeOutOnHitGround()
		{
			enabled = false;
			myBox2D.enabled = false;
			myRigid2D.velocity = new Vector2(0, 0);
		}
		
		public void OnBulletContact()
		{
			if (onBulletContact != null) onBulletContact.Invoke();
		}
	}
}
