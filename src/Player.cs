/*
 * Holds the player's state and game rules: the oxygen countdown with warnings and suffocation, the
 * insight camera, a soft boundary, swimming and turning, wall ramming, powers, key and part
 * deliveries, death and respawn. Input arrives every frame through ApplyMovement and UseRam.
 * Pickups and prisons call PickupKey, DeliverKey, GrantPower and the air and insight methods. The
 * gameIsOver and gameIsWon flags gate both Update and ApplyMovement, so setting either one freezes
 * timers and movement.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public float maxTurnSpeed = 60;
	public float turnAcceleration = 100;
	public float walkAcceleration = 12;
	public Camera insightCamera;
	public AudioClip airLowSound;
	public AudioClip sharkEatSound;
	public AudioClip drownSound;
	public AudioClip swimSound;
	public GameObject milquetoastEnding;
	public GameObject epicEnding;
	public GameObject wallDestroyEffect;
	
	public float airTime = 30; // In seconds

	public float heading;
	public float pitch;
	public float turnSpeed;


	public int currentKey;
	public float insightTimer;
	public int keysDelivered;
	public int subPartsDelivered;
	public bool isSharkFriend;
	public bool hasPermanentInsight;
	public bool hasAresRam;
	public bool hasZeusBolt;
	
	public string[] keyMessages;
	public string[] subPartMessages;
	
	public bool gameIsOver;
	public bool gameIsWon;
	
	public float airLowWarningTimer;
	public Ray lastRamRay;
	public float swimSoundCooldown;
	
	void Update ()
	{
		Debug.DrawRay(lastRamRay.origin, lastRamRay.direction, Color.red);
	
		if (!gameIsOver && !gameIsWon)
		{
			insightTimer -= Time.deltaTime;
			
			airTime -= Time.deltaTime;
			airLowWarningTimer -= Time.deltaTime;
			// Once air drops below 60 seconds, the warning sound repeats at most every 10 seconds.
			if (airTime < 60 && airLowWarningTimer < 0)
			{
				airLowWarningTimer = 10;
				AudioSource.PlayClipAtPoint(airLowSound, transform.position);
			}
			if (airTime < 0)
			{
				// Suffocate sets gameIsOver, so this runs only once until a respawn.
				Suffocate();
			}
			
			if (hasPermanentInsight || insightTimer > 0)
			{
				if (!insightCamera.enabled)
				{
					insightCamera.enabled = true;
				}
			}
			else
			{
				if (insightCamera.enabled)
				{
					insightCamera.enabled = false;
				}
			}
			
			// Check if we are out of bounds
			float sqrDistanceFromCenter = transform.position.sqrMagnitude;
			
			// Beyond a radius of 90 from the origin, the player is pulled back and the fog
			// thickens. At distance 100 the pull is 20 toward the centre and fog density is 0.04 +
			// 10 * 0.06 = 0.64.
			if (sqrDistanceFromCenter > 90.0f * 90.0f)
			{
				float distanceFromCenter = Mathf.Sqrt (sqrDistanceFromCenter);
				Vector3 force = -transform.position.normalized * (distanceFromCenter - 90) * 2;
				
				RenderSettings.fogDensity = 0.04f + (distanceFromCenter - 90) * 0.06f;
				
				rigidbody.AddForce(force, ForceMode.Acceleration);
			}
			else
			{
				RenderSettings.fogDensity = 0.04f;
			}
		}
	}
	
	public void ApplyMovement (Vector3 movement, float strafe)
	{
		if (!gameIsOver && !gameIsWon)
		{
			float forwardSpeed = movement.z;
			if (forwardSpeed < 0)
			{
				// Reversing runs at half speed.
				forwardSpeed *= 0.5f;
			}
			Vector3 direction = HeadingPitchToVector (heading, pitch) * forwardSpeed;
			Vector3 strafeDirection = HeadingPitchToVector (heading + 90, pitch) * strafe;
			direction += strafeDirection;
			direction.y += movement.y;
			
			
			Vector3 force = direction * walkAcceleration;
			
			rigidbody.AddForce(force, ForceMode.Acceleration);
			
			swimSoundCooldown -= Time.deltaTime;
			// The swim sound plays at most every 1.2 seconds, and only while there is movement.
			if (!FloatUtility.Approximately(direction.sqrMagnitude, 0) && swimSoundCooldown < 0)
			{
				AudioSource.PlayClipAtPoint(swimSound, transform.position, 0.5f);
				swimSoundCooldown = 1.2f;
			}
			
			// Turn speed resets at once when turn input stops. Otherwise it builds by
			// turnAcceleration per second, clamped to plus or minus maxTurnSpeed, so with the
			// defaults full input reaches 60 degrees per second in 0.6 seconds.
			if (FloatUtility.Approximately(movement.x, 0))
			{
				turnSpeed = 0;
			}
			else
			{
				turnSpeed += movement.x * turnAcceleration * Time.deltaTime;
				if (turnSpeed > maxTurnSpeed)
				{
					turnSpeed = maxTurnSpeed;
				}
				if (turnSpeed < -maxTurnSpeed)
				{
					turnSpeed = -maxTurnSpeed;
				}
			}
			
			heading += turnSpeed * Time.deltaTime;
			
			// The C# remainder keeps the sign, so heading stays between -360 and 360.
			heading %= 360;
			
			transform.localRotation = Quaternion.Euler(pitch, heading, 0);
		}
	}
	
	public void UseRam ()
	{
		if (hasAresRam || hasZeusBolt)
		{
			Vector3 ramDirection = HeadingPitchToVector (heading, pitch);
			// The ray is cast from one unit above the body, 2.5 units ahead, and only colliders
			// whose name contains "Wall" are destroyed.
			lastRamRay = new Ray(transform.position + Vector3.up, ramDirection);
			RaycastHit hitInfo;
			if (Physics.Raycast(lastRamRay, out hitInfo, 2.5f))
			{
				if (hitInfo.collider.name.Contains("Wall"))
				{
					GameObject effect = Instantiate (wallDestroyEffect, hitInfo.collider.transform.position + Vector3.up, Quaternion.identity) as GameObject;
					Destroy(effect, 1.5f);
					Destroy (hitInfo.collider.gameObject);
					
					// The bolt is spent on the first wall it breaks, while the ram is permanent.
					// The fade message appears only when no ram remains.
					if (hasZeusBolt)
					{
						hasZeusBolt = false;
						if (!hasAresRam)
						{
							Messenger.SetMessage("Your deific strength fades and you return to normal.");
						}
					}
				}
			}
		}
	}
	
	// Maps a Power to a type of ability
	// 1: Shark Friend Power
	// 2: Permanent Insight
	// 3: Ram
	// 4: Increased Thrust
	public void GrantPower(int power)
	{
		switch (power)
		{
			case 1: // Shark
				isSharkFriend = true;
				break;
				
			case 2: // Insight
				hasPermanentInsight = true;
				break;
				
			case 3: // Ram
				hasAresRam = true;
				break;
				
			case 4: // Thrust
				// Each call doubles the acceleration again.
				walkAcceleration *= 2;
				break;
		}
	}
	
	public void GiveOracleInsight()
	{
		Messenger.SetMessage("The oracle allows you to briefly look within to see item locations. Hurry, this temporary insight will not last long.");
		insightTimer = 15;
	}
	
	public void GiveZeusBolt ()
	{
		Messenger.SetMessage("The power of the gods has made you so strong that you feel like you could punch a wall. Press R to use the power of the gods.");
		hasZeusBolt = true;
	}
	
	public void GetEaten()
	{
		RenderSettings.fogColor = Color.red;
		RenderSettings.fogDensity = 0.2f;
		Camera.main.backgroundColor = Color.red;
		
		AudioSource.PlayClipAtPoint(sharkEatSound, transform.position);

		Messenger.SetMessage ("You were eaten by the shark. It seems your destiny was no greater than that of the chicken on your dinner table last night.");
		gameIsOver = true;
	}
	
	public void Suffocate()
	{
		RenderSettings.fogColor = Color.black;
		RenderSettings.fogDensity = 0.2f;
		Camera.main.backgroundColor = Color.black;
		
		AudioSource.PlayClipAtPoint(drownSound, transform.position);
		
		Messenger.SetMessage ("You ran out of air. Just another victim of the Atlantean tragedy.");
		gameIsOver = true;
	}
	
	public void PickupKey(int newKeyType)
	{
		currentKey = newKeyType;
		
		if (newKeyType != 5)
		{
			// The message is chosen by how many keys were delivered before this one, so
			// keyMessages needs an entry for each count reached.
			Messenger.SetMessage (keyMessages[keysDelivered]);
			if (keysDelivered == 22)
			{
				Instantiate (epicEnding);
			}
		}
		else
		{
			Messenger.SetMessage (subPartMessages[subPartsDelivered]);
		}
	}
	
	public void DeliverKey()
	{
		// Types 1 to 4 count as keys, each adding 120 seconds of air and a single-use bolt. Any
		// higher type counts as a submarine part, and the third part wins and spawns the calm
		// ending.
		if (currentKey <= 4)
		{
			keysDelivered++;
			
			// Extend air
			AddAir(120);
			
			GiveZeusBolt();
		}
		else
		{
			subPartsDelivered++;
			
			if (subPartsDelivered == 3)
			{
				gameIsWon = true;
				Instantiate (milquetoastEnding);
			}
		}
		
		currentKey = 0;
		
		// At 22 keys, the scene's BuildingFactory is asked to spawn the final key.
		if (keysDelivered == 22)
		{
			BuildingFactory factory = FindObjectOfType<BuildingFactory>();
			factory.SpawnZeusKey();
		}
	}
	
	public void AddAir (float time)
	{
		airTime += time;
		
		if (airTime > 720)
		{
			airTime = 720;
		}
	}
	
	public void Respawn()
	{
		transform.position = new Vector3 (2.5f, 28, -3.5f);
		gameIsOver = false;
		RenderSettings.fogColor = new Color32(75, 181, 223, 255);
		RenderSettings.fogDensity = 0.04f;
		Camera.main.backgroundColor = new Color32(75, 181, 223, 255);
		// Only position, flags, fog and air are restored; delivered keys and powers are kept.
		airTime = 300;
	}
	
	Vector3 HeadingPitchToVector (float heading, float pitch)
	{
		float headingRadians = heading * Mathf.PI / 180;
		float pitchRadians = pitch * Mathf.PI / 180;
		
		// Heading 0 faces +z and heading 90 faces +x. The vector is not normalised, so a nonzero
		// pitch adds a vertical part on top of the unit horizontal one.
		return new Vector3(Mathf.Sin(headingRadians), Mathf.Sin(pitchRadians), Mathf.Cos(headingRadians));
	}
}
