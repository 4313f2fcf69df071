using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Route finder over the road graph (the points' links), for every quality above the lowest; the
/// lowest uses MapCalController's walk instead. Distances are metres of road: a link's
/// roadDistance, or the straight distance between its points when that is 0 (MapCalController's
/// walk skips such links at junctions only because they add no distance).
/// </summary>
public class Findwayedit : MonoBehaviour {

	public static Findwayedit instance;

	private Dictionary<RoadPointNew, float> dist = new Dictionary<RoadPointNew, float>();
	private Dictionary<RoadPointNew, RoadPointNew> prevNode = new Dictionary<RoadPointNew, RoadPointNew>();
	private List<RoadPointNew> open = new List<RoadPointNew>();
	private HashSet<RoadPointNew> done = new HashSet<RoadPointNew>();
	private RoadPointNew searchedFrom;

	void Awake()
	{
		// The newest copy wins: one is made from the prefab each time the player car is made.
		instance = this;
	}
	void OnDestroy()
	{
		if(instance == this)
			instance = null;
	}

	/// <summary>
	/// A road point about distance metres of road away from start: one picked at random among the
	/// points just beyond that distance, preferring points inside a road to its two ends. When
	/// nothing is that far, the farthest point.
	/// </summary>
	public RoadPointNew GetAroundPoint(RoadPointNew start, float distance)
	{
		Search(start, null);

		float nearestBeyond = float.MaxValue;
		RoadPointNew farthest = start;
		float farthestDis = 0;
		foreach (KeyValuePair<RoadPointNew, float> kv in dist)
		{
			if (kv.Key.roadInfo == null)
			{
				continue;
			}
			if (kv.Value >= distance && kv.Value < nearestBeyond)
			{
				nearestBeyond = kv.Value;
			}
			if (kv.Value > farthestDis)
			{
				farthestDis = kv.Value;
				farthest = kv.Key;
			}
		}
		if (nearestBeyond == float.MaxValue)
		{
			return farthest;
		}

		// Points up to 20% (at least 20 m) past the nearest qualifying one are candidates.
		float limit = nearestBeyond + Mathf.Max(distance * 0.2f, 20f);
		List<RoadPointNew> inner = new List<RoadPointNew>();
		List<RoadPointNew> all = new List<RoadPointNew>();
		foreach (KeyValuePair<RoadPointNew, float> kv in dist)
		{
			if (kv.Key.roadInfo == null || kv.Value < distance || kv.Value > limit)
			{
				continue;
			}
			all.Add(kv.Key);
			if (!IsRoadEnd(kv.Key))
			{
				inner.Add(kv.Key);
			}
		}
		List<RoadPointNew> pick = inner.Count > 0 ? inner : all;
		return pick[Random.Range(0, pick.Count)];
	}

	/// <summary>
	/// Length of the shortest road route from a to b, 0 for the same point. When b cannot be
	/// reached, the straight-line distance.
	/// </summary>
	public float GetDistance(RoadPointNew a, RoadPointNew b)
	{
		if (a == b)
		{
			return 0;
		}
		Search(a, b);
		if (dist.ContainsKey(b))
		{
			return dist[b];
		}
		return Vector3.Distance(a.position, b.position);
	}

	/// <summary>
	/// The points of the shortest route from start to end, both included. Only start when end
	/// cannot be reached.
	/// </summary>
	public List<RoadPointNew> Getpath(RoadPointNew start, RoadPointNew end)
	{
		List<RoadPointNew> path = new List<RoadPointNew>();
		Search(start, end);
		if (!dist.ContainsKey(end))
		{
			path.Add(start);
			return path;
		}
		RoadPointNew node = end;
		while (node != null)
		{
			path.Add(node);
			node = prevNode.ContainsKey(node) ? prevNode[node] : null;
		}
		path.Reverse();
		return path;
	}

	/// <summary>
	/// Which end the shortest route from startp to endp uses: x for startp's road, y for endp's
	/// road; 0 for the lower-index end, 1 for the higher-index end.
	/// </summary>
	public Vector2 FindTwoWayShortCrosspoint(RoadPointNew startp, RoadPointNew endp)
	{
		Vector2 res = Vector2.zero;
		List<RoadPointNew> path = Getpath(startp, endp);
		int startIndex = IndexInRoad(startp);
		int endIndex = IndexInRoad(endp);

		// Leaving the start road: the step after startp, along its road or off it.
		if (path.Count > 1 && path[1].roadInfo == startp.roadInfo)
		{
			res.x = IndexInRoad(path[1]) < startIndex ? 0 : 1;
		}
		else
		{
			res.x = IsHighEnd(startp, startIndex) ? 1 : 0;
		}

		// Entering the end road: the step before endp, along its road or from off it.
		if (path.Count > 1 && path[path.Count - 2].roadInfo == endp.roadInfo)
		{
			res.y = IndexInRoad(path[path.Count - 2]) < endIndex ? 0 : 1;
		}
		else
		{
			res.y = IsHighEnd(endp, endIndex) ? 1 : 0;
		}
		return res;
	}

	/// <summary>
	/// Shortest road distances from start (Dijkstra), kept in dist and prevNode. It stops once target
	/// is settled; a null target searches the whole graph.
	/// </summary>
	private void Search(RoadPointNew start, RoadPointNew target)
	{
		if (searchedFrom == start && start != null && (target == null ? open.Count == 0 : (done.Contains(target) || open.Count == 0)))
		{
			return;
		}
		searchedFrom = start;
		dist.Clear();
		prevNode.Clear();
		open.Clear();
		done.Clear();
		if (start == null)
		{
			return;
		}
		dist[start] = 0;
		open.Add(start);
		while (open.Count > 0)
		{
			int bestIndex = 0;
			for (int i = 1; i < open.Count; i++)
			{
				if (dist[open[i]] < dist[open[bestIndex]])
				{
					bestIndex = i;
				}
			}
			RoadPointNew node = open[bestIndex];
			open.RemoveAt(bestIndex);
			done.Add(node);
			if (node == target)
			{
				return;
			}
			if (node.linkPoint == null)
			{
				continue;
			}
			for (int i = 0; i < node.linkPoint.Length; i++)
			{
				RoadPointNew next = node.GetLinkPoint(i);
				if (next == null || done.Contains(next))
				{
					continue;
				}
				float len = 0;
				if (node.roadDistance != null && i < node.roadDistance.Length)
				{
					len = node.roadDistance[i];
				}
				if (len <= 0)
				{
					len = Vector3.Distance(node.position, next.position);
				}
				float d = dist[node] + len;
				if (!dist.ContainsKey(next))
				{
					dist[next] = d;
					prevNode[next] = node;
					open.Add(next);
				}
				else if (d < dist[next])
				{
					dist[next] = d;
					prevNode[next] = node;
				}
			}
		}
	}

	private int IndexInRoad(RoadPointNew point)
	{
		if (point == null || point.roadInfo == null || point.roadInfo.roadPointList == null)
		{
			return -1;
		}
		for (int i = 0; i < point.roadInfo.roadPointList.Length; i++)
		{
			if (point.roadInfo.roadPointList[i] == point)
			{
				return i;
			}
		}
		return -1;
	}

	private bool IsRoadEnd(RoadPointNew point)
	{
		int index = IndexInRoad(point);
		return index <= 0 || index >= point.roadInfo.roadPointList.Length - 1;
	}

	/// <summary>
	/// True when index lies in the upper half of the point's road (the last point included).
	/// </summary>
	private bool IsHighEnd(RoadPointNew point, int index)
	{
		if (point == null || point.roadInfo == null || point.roadInfo.roadPointList == null)
		{
			return false;
		}
		return index > 0 && index * 2 >= point.roadInfo.roadPointList.Length - 1;
	}
}
