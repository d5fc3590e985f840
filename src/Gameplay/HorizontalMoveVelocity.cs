/*
 * Moves a 2D object horizontally with a Rigidbody2D, flips its visual to face the direction of
 * travel through localScale.x, and raises a UnityEvent once its lifetime runs out.
 * SetMoveFromPosition performs a whole launch in one call, while the smaller setters each do a
 * single step.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Gameplay
{
	/// <summary>
	/// Horizontal move velocity.
	/// </summary>
	public class HorizontalMoveVelocity : MonoBehaviour
	{
		[SerializeField]
		protected Rigidbody2D rigid2D;
		
		[SerializeField]
		protected Transform visualTrans;

		[SerializeField]
		protected float timeLife;

		[SerializeField]
		protected UnityEvent onReachTimeLife = new UnityEvent();

		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}
		
		public Vector3 position => visualTrans.position;
		
		protected virtual void Update()
		{
			// Once timeLife drops below zero, the event fires on every frame until the component
			// or object is disabled, for example by DisableGameObject, or until SetTimeLife resets
			// the lifetime.
			timeLife -= Time.deltaTime;
			
			if (timeLife < 0 && onReachTimeLife != null)
			{
				onReachTimeLife.Invoke();
			}
		}
		
		public void SetHorizontalDirectionThenRotota(float directionSign)
		{
			// The velocity is the argument itself, so -1 moves left at speed 1. Mathf.Sign(0) is
			// 1, so a zero argument faces right.
			rigid2D.velocity = new Vector2(directionSign, 0);
			RotateVisualInDirection((int) Mathf.Sign(directionSign));
		}
		
		public void SetTimeLife(float time)
		{
			timeLife = time;
			enabled = true;
		}

		public void SetStartPoint(Vector3 startPoint)
		{
			// Moves this component's own transform, whereas SetMoveFromPosition moves visualTrans.
			transform.position = startPoint; 
		}
		
		protected virtual void RotateVisualInDirection(int rotation)
		{
			// Sets scale x to exactly ±1, which drops any earlier x magnitude, and forces z to 1.
			visualTrans.localScale = new Vector3(rotation, visualTrans.localScale.y, 1);
		}

		public void StopMoving()
		{
			rigid2D.velocity = Vector2.zero;
		}

		public bool IsActivation()
		{
			return gameObject.activeSelf;
		}

		public void SetTransformAsRoot()
		{
			visualTrans.parent = null;
		}
		
		public void SetParent(Transform parent)
		{
			visualTrans.SetParent(parent);
		}
		
		public virtual void SetMoveFromPosition(Vector3 position, float direction, float speed, float time)
		{
			visualTrans.position = position;
			gameObject.SetActive(true);
			// For example, direction -1 and speed 5 give velocity (-5,0) and scale x -1.
			rigid2D.velocity = new Vector2(direction * speed, 0);
			RotateVisualInDirection((int) Mathf.Sign(direction));
			timeLife = time;
			enabled = true;
		}
		
		public virtual void DisableGameObject()
		{
			SetActive(false);
		}
	}
}
