/*
 * A pickup that, when the player enters its trigger with empty hands, hands over its keyType,
 * removes itself and plays a sound. If the player already holds something, it only posts a
 * message.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
	public int keyType = 1;
	public AudioClip collectSound;

	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null)
		{
			if (player.currentKey == 0)
			{
				player.PickupKey(keyType);
				Destroy(gameObject);
				AudioSource.PlayClipAtPoint(collectSound, transform.position);
			}
			else
			{
				Messenger.SetMessage("You are already holding an item and cannot pick up another.");
			}
		}
	}
}
