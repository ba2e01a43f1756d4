/*
 * Emits mud particles from a wheel while it touches anything on layerMask. Collision events store
 * the first contact and set a flag. Each physics step enables emission only when the flag is set,
 * scales rate and start speed by the absolute joint speed, and places the particles at the
 * contact.
 */
using UnityEngine;
using com.beltelor.LORVARELLib.Extensions;

namespace Assets.Code
{
	class WheelParticlesAdvanced : MonoBehaviour
	{
		public HingeJoint2D wheelJoint;
		public float emmisionRate = 1f;
		public float speedRate = 1f;
		public ParticleSystem mudParticles;
		public LayerMask layerMask;
		
		public Vector3 
			rotationForward, 
			rotationBack,
			posForward,
			posBack;

		public Transform 
			particlesParent, 
			particlesInner;
		
		private ParticleSystem.EmissionModule emission;
		private bool doMud;
		private ContactPoint2D contact;
		
		public void Start()
		{
			wheelJoint.gameObject.EnsureComponent<Assets.Code.Utils.Collision2DObs>()
			    .collisionEnterStay.subscribe(onCollision);
			emission = mudParticles.emission;
		}

		private void onCollision(Collision2D col)
		{
			if ((1 << col.gameObject.layer & layerMask) == 0) return;
			contact = col.contacts[0];
			doMud = true;
		}

		public void FixedUpdate()
		{
			emission.enabled = doMud;
			
			if (!doMud) return;
			
			float speed = wheelJoint.jointSpeed;
			emission.rate = new ParticleSystem.MinMaxCurve(Mathf.Abs(speed) * emmisionRate);
			mudParticles.startSpeed = Mathf.Abs(speed) * speedRate;
			
			particlesParent.position = new Vector3(contact.point.x, contact.point.y, transform.position.z);
			// A normal of (0,1) gives 90 - 90 = 0 degrees, which lines the parent's up axis up
			// with the contact normal.
			particlesParent.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(contact.normal.y, contact.normal.x) * Mathf.Rad2Deg - 90);

			particlesInner.localEulerAngles = speed > 0 ? rotationForward : rotationBack;
			particlesInner.localPosition = speed > 0 ? posForward : posBack;
			// Cleared so emission stops on the next step unless a new collision sets the flag
			// again.
			doMud = false;
		}
	}
}
