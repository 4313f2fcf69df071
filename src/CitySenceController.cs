using UnityEngine;

/// <summary>
/// City scene manager: keeps the player car's place on the road graph current
/// (virtualMapController.playerLocation), which the modes read to place jobs. npcProduceDistance
/// is how far from the car pedestrians appear; NPCPoolController reads it in its Awake, so it is a
/// scene value.
/// </summary>
public class CitySenceController : MonoBehaviour {

	public static CitySenceController instance;

	public PlayerCarController playerCar;
	public VirtualminiMapController virtualMapController;
	public float npcProduceDistance = 30;

	void Awake()
	{
		if(instance == null)
			instance = this;
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// Start runs before the first Update of any mode, so the location is ready on the first frame.
	/// GameController hands over playerCar in its Awake.
	/// </summary>
	void Start()
	{
		LocatePlayer();
	}

	void Update()
	{
		LocatePlayer();
	}

	public void LocatePlayer()
	{
		if (playerCar == null)
		{
			playerCar = PlayerCarController.instance;
		}
		if (playerCar == null || virtualMapController == null)
		{
			return;
		}
		virtualMapController.GetPlayerLocation(playerCar.transform.position);
	}
}
