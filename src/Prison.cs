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
		Player prisoner = other.GetComponent<Player>();
		if (prisoner != null)
		{
			if (!wasWelcomed)
			{
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
				Messenger.SetMessage(unlockMessages[locks]);
				if (keyType < 4)
				{
					prisoner.AddAir(120);
				}
				wasWelcomed = true;
			}
			if (prisoner.currentKey == keyType)
			{
				// Give one point to the player
				prisoner.DeliverKey();
				
				// Decrement counter
				locks--;
				
				Messenger.SetMessage (unlockMessages[locks]);
				
				AudioSource.PlayClipAtPoint (collectSound, transform.position);
				
				if (locks == 0 && keyType != 5)
				{
					prisoner.GrantPower(keyType);
					Destroy (gameObject);
				}
			}
		}
	}
}
