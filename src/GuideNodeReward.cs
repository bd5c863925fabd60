/*
 * Acts as a checkpoint reward. When a vehicle's ParkCube enters and the MissionNode on this object
 * is active, it fires once until reset. A moment later it spawns the eat effect, picks the player
 * object, sends the configured message upward, notifies the game rule and plays a sound.
 */
using UnityEngine;
using DG.Tweening;

public class GuideNodeReward : MonoBehaviour
{	
		public GameObject eatEffect;
		public GameObject playerObj;
		public string eatSound = "Checkpoint";
		public bool useRotate;
		public string EnterSendMassage = "EnterMessage";
		public Animator giftAnimation;
		public bool useArrow = true;
		private Vector3 giftPosition;
		private bool doOnce = true;
	
		// Use this for initialization
		void Start ()
		{
				// Stores the gift's starting offset so that reset can put it back.
				if (giftAnimation != null)
						giftPosition = giftAnimation.transform.localPosition;
		}
	
		public void OnTriggerEnter (Collider other)
		{
				BusEnter (other);
		}
		public void reset ()
		{
				// Re-arms the trigger and returns the gift to the offset stored in Start.
				doOnce = true;
				giftAnimation.transform.localPosition = giftPosition;
		}
		public void BusEnter (Collider other)
		{
				if (other.gameObject.name == "ParkCube" && GetComponent<MissionNode> ().isActive && doOnce) {
						// Cleared before the delayed call, so entries during the 0.01 s wait don't
						// queue a second reward.
						doOnce = false;
						DOVirtual.DelayedCall (0.01f, () => {
								GameObject.Instantiate (eatEffect, transform.position, transform.rotation);
								// An empty playerObj takes the entering vehicle's root; one
								// already set is kept.
								if (playerObj == null) {
										playerObj = other.transform.root.gameObject;
								}
								SendEnterMessage ();
								DarkTonic.MasterAudio.MasterAudio.PlaySound (eatSound);
						});
				}
		}
		public void SendEnterMessage ()
		{
				// DontRequireReceiver means no error is raised when no parent handles the message.
				gameObject.SendMessageUpwards (EnterSendMassage, playerObj, SendMessageOptions.DontRequireReceiver);
				CarParkGameRule.single.OnFreeModeCheckPointEnter();
		}
}
