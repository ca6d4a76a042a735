/*
 * A pickup that grants the player temporary insight on touch, then hides and disables itself. Its
 * hidden renderer marks the cooldown, and after 120 seconds Update shows it again.
 */
using UnityEngine;

public class Oracle : MonoBehaviour
{
	public AudioClip collectSound;
	float cooldown;

	void Update()
	{
		if (!renderer.enabled)
		{
			cooldown -= Time.deltaTime;
			if (cooldown <= 0)
			{
				collider.enabled = true;
				renderer.enabled = true;
				particleSystem.enableEmission = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null)
		{
			player.GiveOracleInsight();
			AudioSource.PlayClipAtPoint(collectSound, transform.position);
			collider.enabled = false;
			renderer.enabled = false;
			particleSystem.enableEmission = false;
			cooldown = 120;
		}
	}
}
