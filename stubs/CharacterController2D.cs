// Stand-in for Prime31's CharacterController2D (a Unity plug-in): moves its object's box, lands it on top of
// the solid boxes on platformMask (and oneWayPlatformMask, which it passes from below), steps up small steps
// while walking and is stopped by higher walls; it passes its trigger messages on as events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {

	public class CharacterController2D : MonoBehaviour {
		public event Action<RaycastHit2D> onControllerCollidedEvent;
		public event Action<Collider2D> onTriggerEnterEvent;
		public event Action<Collider2D> onTriggerExitEvent;

		public LayerMask platformMask;
		public LayerMask oneWayPlatformMask;
		public float stepHeight = 0.3f;
		public bool ignoreOneWayPlatformsThisFrame;
		public bool isGrounded;
		public bool isMovingDown;
		public bool _isGoingUpSlope;
		public Vector3 velocity;

		void OnTriggerEnter2D(Collider2D col) {
			if (onTriggerEnterEvent != null) onTriggerEnterEvent(col);
		}

		void OnTriggerExit2D(Collider2D col) {
			if (onTriggerExitEvent != null) onTriggerExitEvent(col);
		}

		public void move(Vector3 deltaMovement) {
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			float halfWidth = box.size.x / 2, halfHeight = box.size.y / 2;
			Vector3 start = transform.position, pos = start;
			bool wasGrounded = isGrounded;
			isGrounded = _isGoingUpSlope = false;

			pos.x += deltaMovement.x;
			foreach (BoxCollider2D solid in Platforms(platformMask)) {
				float foot = pos.y - halfHeight;
				if (pos.x + halfWidth > solid.Left && pos.x - halfWidth < solid.Right && foot < solid.Top && pos.y + halfHeight > solid.Bottom) {
					if (wasGrounded && solid.Top - foot <= stepHeight) {
						pos.y = solid.Top + halfHeight;
						_isGoingUpSlope = isGrounded = true;
					} else {
						pos.x = start.x;
					}
				}
			}

			float footBefore = pos.y - halfHeight;
			pos.y += deltaMovement.y;
			LayerMask landOn = ignoreOneWayPlatformsThisFrame ? platformMask : platformMask | oneWayPlatformMask;
			foreach (BoxCollider2D solid in Platforms(landOn)) {
				if (deltaMovement.y <= 0f && pos.x + halfWidth > solid.Left && pos.x - halfWidth < solid.Right
					&& footBefore >= solid.Top - 0.0001f && pos.y - halfHeight < solid.Top) {
					pos.y = solid.Top + halfHeight;
					isGrounded = true;
					if (onControllerCollidedEvent != null) {
						onControllerCollidedEvent(new RaycastHit2D { collider = solid, normal = Vector2.up });
					}
				}
			}

			transform.position = pos;
			isMovingDown = pos.y < start.y;
			velocity = (pos - start) * (1f / Time.deltaTime);
			ignoreOneWayPlatformsThisFrame = false;
		}

		IEnumerable<BoxCollider2D> Platforms(int mask) {
			return Engine.Colliders().Where(c => !c.isTrigger && c.gameObject != gameObject && (mask & (1 << c.gameObject.layer)) != 0);
		}
	}
}
