using UnityEngine;

public class Shark : MonoBehaviour
{
	public Player player;
	public float speed = 2.5f;
	
	// Update is called once per frame
	void Update()
	{
		// Swim toward the player while the game is on, unless we are friends
		if (!player.gameIsOver && !player.gameIsWon && !player.isSharkFriend)
		{
			Vector3 toPlayer = player.transform.position - transform.position;
			transform.position += toPlayer.normalized * speed * Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Player prey = other.GetComponent<Player>();
		if (prey != null && !prey.isSharkFriend && !prey.gameIsOver)
		{
			prey.GetEaten();
		}
	}
}
