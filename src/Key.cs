using UnityEngine;

public class Key : MonoBehaviour
{
	public int keyType = 1;
	public AudioClip collectSound;

	void OnTriggerEnter(Collider other)
	{
		Player item = other.GetComponent<Player>();
		if (item != null)
		{
			if (item.currentKey == 0)
			{
				item.PickupKey(keyType);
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
