using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// City scene manager: keeps the player car's place on the road graph current
/// (virtualMapController.playerLocation), which the modes read to place jobs, and brings
/// pedestrians onto the sidewalks around the car. npcProduceDistance is how far from the car
/// pedestrians appear; NPCPoolController reads it in its Awake, so it is a scene value.
/// </summary>
public class CitySenceController : MonoBehaviour {

	public static CitySenceController instance;

	public PlayerCarController playerCar;
	public VirtualminiMapController virtualMapController;
	public float npcProduceDistance = 30;
	public float npcProduceInterval = 0.5f;		//seconds between two tries to bring a pedestrian

	private float npcProduceTime;
	private List<RoadPointNew> nearPoints = new List<RoadPointNew>();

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
		npcProduceTime += Time.deltaTime;
		if (npcProduceTime >= npcProduceInterval)
		{
			npcProduceTime = 0;
			ProduceNPC();
		}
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

	/// <summary>
	/// Brings one pedestrian onto a sidewalk beside a road point within npcProduceDistance of the
	/// car, walking along the road, while fewer walk than the car's block allows (maxAINum). The
	/// pool keeps its own cap and spacing.
	/// </summary>
	public void ProduceNPC()
	{
		if (playerCar == null || NPCPoolController.instance == null || virtualMapController == null || virtualMapController.blockMap == null)
		{
			return;
		}
		Vector3 carpos = playerCar.transform.position;
		BlockDateNew block = virtualMapController.blockMap.GetBlockDate(carpos);
		if (block == null || NPCPoolController.instance.enableAIList.Count >= block.maxAINum)
		{
			return;
		}

		nearPoints.Clear();
		List<RoadInfoNew> roads = virtualMapController.GetRoadsAround(carpos);
		for (int r = 0; r < roads.Count; r++)
		{
			RoadPointNew[] list = roads[r].roadPointList;
			// Road ends lie in the crossings; pedestrians start beside the points between them.
			for (int i = 1; list != null && i < list.Length - 1; i++)
			{
				Vector3 d = list[i].position - carpos;
				d.y = 0;
				if (d.sqrMagnitude <= npcProduceDistance * npcProduceDistance)
				{
					nearPoints.Add(list[i]);
				}
			}
		}
		if (nearPoints.Count == 0)
		{
			return;
		}

		RoadPointNew point = nearPoints[Random.Range(0, nearPoints.Count)];
		RoadPointNew[] road = point.roadInfo.roadPointList;
		int index = System.Array.IndexOf(road, point);
		RoadPointNew next = Random.Range(0, 2) == 0 ? road[index - 1] : road[index + 1];
		float side = Random.Range(0, 2) == 0 ? 1 : -1;
		Vector3 pos = point.position + point.right * side * Random.Range(point.roadInfo.minSideWalkDis, point.roadInfo.maxSideWalkDis);
		NPCPoolController.instance.GetNPC(next, point, pos);
	}
}
