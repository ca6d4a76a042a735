/*
 * A delivery point for one key type. The first contact plays a sound, shows a message, adds air
 * for types below 4 and makes the prison known to the HUD. Each contact while holding a matching
 * key delivers it and counts down one lock. At zero locks, prisons other than type 5 grant their
 * power and disappear.
 */
using UnityEngine;

public class Prison : MonoBehaviour
{
	public int keyType = 1;
	public AudioClip collectSound;
	public int locks = 7;
	public string[] unlockMessages;
	public bool wasWelcomed;
	
	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null)
		{
			if (!wasWelcomed)
			{
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
				Messenger.SetMessage(unlockMessages[locks]);
				if (keyType < 4)
				{
					player.AddAir(120);
				}
				wasWelcomed = true;
			}
			if (player.currentKey == keyType)
			{
				// Give one point to the player
				player.DeliverKey();
				
				// Decrement counter
				locks--;
				
				// unlockMessages is indexed by lock count, so it needs locks + 1 entries.
				Messenger.SetMessage (unlockMessages[locks]);
				
				AudioSource.PlayClipAtPoint (collectSound, transform.position);
				
				if (locks == 0 && keyType != 5)
				{
					player.GrantPower(keyType);
					Destroy (gameObject);
				}
			}
		}
	}
}
