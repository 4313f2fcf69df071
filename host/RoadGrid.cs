// Scene 2's roads: the road grid, the block map and the minimap's locator, street lights, and the
// route finder's prefab.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds scene 2's road network and the objects that read it. Build makes 24 straight roads
    /// between the grid's crossings, 12 running east and then 12 running north, each as a chain of
    /// points 20 m apart. It then joins the chains where their ends meet, so a route can pass from
    /// road to road. The same road list feeds the 5 x 5 block map, which also places buildings and
    /// street lights by pool index. The block map goes to the virtual minimap controller, which the
    /// city controller holds, and BuildMinimap comes last because it gathers the marker objects
    /// already in the scene.
    /// </summary>
    public static class RoadGrid
    {
        /// <summary>Crossings stand where these x and z lines meet: a 4 x 4 grid, 100 m apart.</summary>
        public static readonly float[] Lines = { 100f, 200f, 300f, 400f };
        /// <summary>The block map covers 0..500 in x and z: 5 x 5 blocks of 100 m, origin (0, 0).</summary>
        public const int Blocks = 5;
        public const float PointStep = 20f;     //6 points on each 100 m road, the ends at the crossings
        /// <summary>
        /// MakeRoad copies these into every road's minSideWalkDis and maxSideWalkDis.
        /// </summary>
        public const float SideWalkMin = 9f, SideWalkMax = 12f;
        /// <summary>Where the minimap's root sits, far under the city (minimapclick is the same spot).</summary>
        public static readonly Vector3 MinimapOrigin = new Vector3(0f, -1000f, 0f);
        /// <summary>The map's corners in map units: leftlimit/leftdown and rightlimit/rightup.</summary>
        public static readonly Vector3 MapLow = new Vector3(0f, 0f, 0f), MapHigh = new Vector3(300f, 0f, 170f);
        /// <summary>The street lights placed at the start, beside the first east-west road.</summary>
        public static readonly Vector3[] LightSpots = { new Vector3(120, 0, 89), new Vector3(160, 0, 89), new Vector3(220, 0, 89), new Vector3(260, 0, 89) };

        public static void Build()
        {
            GameObject roadsObj = new GameObject("roadInfoList");
            roadInfoListNew list = roadsObj.AddComponent<roadInfoListNew>();
            List<RoadInfoNew> roads = new List<RoadInfoNew>();
            // East-west roads (index 0 at the west end), then north-south roads (index 0 at the south end).
            for (int i = 0; i < Lines.Length; i++)
                for (int j = 0; j + 1 < Lines.Length; j++)
                    roads.Add(MakeRoad(roadsObj, "road" + roads.Count, new Vector3(Lines[j], 0, Lines[i]), new Vector3(Lines[j + 1], 0, Lines[i])));
            // With 4 lines and 3 gaps there are 12 roads each way. Road k below 12 runs east along
            // z = Lines[k / 3], and road k from 12 on runs north along x = Lines[(k - 12) / 3], so
            // road15 goes from (200, 100) to (200, 200).
            for (int i = 0; i < Lines.Length; i++)
                for (int j = 0; j + 1 < Lines.Length; j++)
                    roads.Add(MakeRoad(roadsObj, "road" + roads.Count, new Vector3(Lines[i], 0, Lines[j]), new Vector3(Lines[i], 0, Lines[j + 1])));
            // LinkCrossings runs only after every road exists, since it checks each road's ends
            // against all the others.
            list.roadList = roads.ToArray();
            LinkCrossings(roads);

            // Pools: two kinds of building and the street lights (BuildingInfo.index 0, 1 and 2).
            GameObject poolsObj = new GameObject("BuildingPoolList");
            BuildingPoolList poolList = poolsObj.AddComponent<BuildingPoolList>();
            poolList.poolList = new List<BuildingPool>();
            for (int i = 0; i < 2; i++)
                poolList.poolList.Add(MakePool(poolsObj, "buildingpool" + i, "roadgrid/building" + i));
            BuildingPool lights = MakePool(poolsObj, "streetlightpool", "roadgrid/StreetLight");
            poolList.poolList.Add(lights);
            foreach (Vector3 spot in LightSpots)
            {
                GameObject light = MakeStreetLight();
                // Parenting with worldPositionStays false comes before the position is set, so the
                // lamp ends up at the world spot whatever the pool's own transform is.
                light.transform.SetParent(lights.transform, false);
                light.transform.position = spot;
                light.GetComponent<StreetLight>().objPool = lights;
                lights.enableList.Add(light);
            }

            // Built after the roads, because each block lists the roads whose points fall on it.
            BlockMapDateNew map = MakeBlockMap(roads);

            GameObject vmObj = new GameObject("VirtualminiMapController");
            VirtualminiMapController vm = vmObj.AddComponent<VirtualminiMapController>();
            vm.blockMap = map;
            GameObject cityObj = new GameObject("CitySenceController");
            CitySenceController city = cityObj.AddComponent<CitySenceController>();
            city.virtualMapController = vm;
            city.npcProduceDistance = 30;
            city.npcProduceInterval = 0.5f;
            new GameObject("MapCalController").AddComponent<MapCalController>();

            BuildMinimap();
        }

        static RoadInfoNew MakeRoad(GameObject parent, string name, Vector3 from, Vector3 to)
        {
            GameObject go = new GameObject(name);
            go.layer = LayerMask.NameToLayer("Road");
            go.transform.SetParent(parent.transform, false);
            RoadInfoNew road = go.AddComponent<RoadInfoNew>();
            road.straitRoadFlag = true;
            road.minSideWalkDis = SideWalkMin;
            road.maxSideWalkDis = SideWalkMax;
            Vector3 forward = (to - from).normalized;
            // 100 m / 20 m = 5 steps, plus one for the far end, gives 6 points at 0, 20, ..., 100
            // m; a length that is not a multiple of 20 is rounded to the nearest whole step.
            int n = Mathf.RoundToInt(Vector3.Distance(from, to) / PointStep) + 1;
            road.roadPointList = new RoadPointNew[n];
            for (int k = 0; k < n; k++)
            {
                RoadPointNew p = new RoadPointNew();
                p.position = from + forward * (PointStep * k);
                p.forward = forward;
                // In Unity's left-handed axes Cross(up, forward) is the road's right-hand side:
                // east (1, 0, 0) gives (0, 0, -1) and north (0, 0, 1) gives (1, 0, 0).
                p.right = Vector3.Cross(Vector3.up, forward);
                p.roadInfo = road;
                road.roadPointList[k] = p;
            }
            // Inside a road each point links to its previous point and then its next, each 20 m
            // away. The two ends get only one link here, and LinkCrossings adds the rest.
            for (int k = 0; k < n; k++)
            {
                List<LinkPointInfo> links = new List<LinkPointInfo>();
                List<float> dis = new List<float>();
                if (k > 0) { links.Add(Link(road, k - 1)); dis.Add(PointStep); }
                if (k < n - 1) { links.Add(Link(road, k + 1)); dis.Add(PointStep); }
                road.roadPointList[k].linkPoint = links.ToArray();
                road.roadPointList[k].roadDistance = dis.ToArray();
            }
            return road;
        }

        static LinkPointInfo Link(RoadInfoNew road, int index)
        {
            LinkPointInfo l = new LinkPointInfo();
            l.road = road;
            l.pointIndex = index;
            return l;
        }

        /// <summary>
        /// Every road keeps its own end point at the crossing. An end links to the other roads' ends
        /// there with roadDistance 0 (the same spot: MapCalController's walk skips them) and to their
        /// next points with the step's length, the road straight ahead first.
        /// </summary>
        static void LinkCrossings(List<RoadInfoNew> roads)
        {
            foreach (RoadInfoNew road in roads)
                foreach (int end in new[] { 0, road.roadPointList.Length - 1 })
                {
                    RoadPointNew p = road.roadPointList[end];
                    // Outward points away from the road at this end: backwards at index 0,
                    // forwards at the last index.
                    Vector3 outward = end == 0 ? -p.forward : p.forward;
                    // The in-road links are kept first, so the final order is the own neighbour,
                    // then the coinciding ends, then the next points across.
                    List<LinkPointInfo> links = new List<LinkPointInfo>(p.linkPoint);
                    List<float> dis = new List<float>(p.roadDistance);
                    List<LinkPointInfo> across = new List<LinkPointInfo>();
                    List<float> acrossDis = new List<float>();
                    foreach (RoadInfoNew other in roads)
                    {
                        if (other == road) continue;
                        int last = other.roadPointList.Length - 1;
                        // Two ends match when they lie within 0.1 m of each other (squared
                        // distance below 0.01). A road that meets this crossing at neither end is
                        // skipped, and index 0 is tried before the last.
                        int otherEnd = (other.roadPointList[0].position - p.position).sqrMagnitude < 0.01f ? 0
                            : (other.roadPointList[last].position - p.position).sqrMagnitude < 0.01f ? last : -1;
                        if (otherEnd < 0) continue;
                        links.Add(Link(other, otherEnd));
                        dis.Add(0);
                        int next = otherEnd == 0 ? 1 : last - 1;
                        // Straight ahead means the next point lies within about 26 degrees of
                        // outward (cosine above 0.9). At (200, 200), road3's east end finds
                        // road4's point (220, 200) straight, while (200, 220) and (200, 180) on
                        // the north-south roads are turns.
                        bool straight = Vector3.Dot((other.roadPointList[next].position - p.position).normalized, outward) > 0.9f;
                        // Straight links are inserted at the front and turns are appended, so the
                        // road straight ahead is the first across link; when there are only turns,
                        // they keep the road list's order.
                        across.Insert(straight ? 0 : across.Count, Link(other, next));
                        acrossDis.Insert(straight ? 0 : acrossDis.Count, PointStep);
                    }
                    links.AddRange(across);
                    dis.AddRange(acrossDis);
                    p.linkPoint = links.ToArray();
                    p.roadDistance = dis.ToArray();
                }
        }

        /// <summary>
        /// Each block lists the roads that touch it; the blocks inside the grid hold a building each
        /// and the lights' block lists them as items.
        /// </summary>
        static BlockMapDateNew MakeBlockMap(List<RoadInfoNew> roads)
        {
            GameObject go = new GameObject("BlockMapDate");
            BlockMapDateNew map = go.AddComponent<BlockMapDateNew>();
            map.startX = 0;
            map.startY = 0;
            // The map spans 0..500 on both axes. Rows run along z and columns along x, so block
            // [row][col] starts at x = col * 100 and z = row * 100.
            map.endX = Blocks * 100;
            map.endY = Blocks * 100;
            map.blockLine = new BlockLineNew[Blocks];
            for (int row = 0; row < Blocks; row++)
            {
                map.blockLine[row] = new BlockLineNew();
                map.blockLine[row].blockLine = new BlockDateNew[Blocks];
                for (int col = 0; col < Blocks; col++)
                {
                    BlockDateNew block = new BlockDateNew();
                    List<RoadInfoNew> touching = new List<RoadInfoNew>();
                    // A road touches a block when any of its points lies in the block widened by 1
                    // m on each side, so a crossing on a border counts for both neighbours. Block
                    // [0][0] gets road0 and road12 through their shared point (100, 100), and one
                    // hit is enough, hence the break.
                    foreach (RoadInfoNew road in roads)
                        foreach (RoadPointNew p in road.roadPointList)
                            if (p.position.x >= col * 100 - 1 && p.position.x <= col * 100 + 101 && p.position.z >= row * 100 - 1 && p.position.z <= row * 100 + 101)
                            {
                                touching.Add(road);
                                break;
                            }
                    block.roadList = touching.ToArray();
                    // A block with no road gets no walkers and no cars; otherwise the caps are 4
                    // and 2.
                    block.maxAINum = touching.Count > 0 ? 4 : 0;
                    block.maxCarNum = touching.Count > 0 ? 2 : 0;
                    bool inner = row >= 1 && row <= 3 && col >= 1 && col <= 3;
                    // Only the nine inner blocks (rows and columns 1 to 3) get a building, placed
                    // at the block centre. Kinds 0 and 1 alternate like a chessboard, and the
                    // building turns in 90-degree steps: block [1][2] gets kind 1 at (250, 0, 150)
                    // with yaw 450, stored as 90.
                    block.buildingList = inner ? new[] { Building((row + col) % 2, new Vector3(col * 100 + 50, 0, row * 100 + 50), (row * 3 + col) * 90) } : new BuildingInfo[0];
                    List<BuildingInfo> items = new List<BuildingInfo>();
                    foreach (Vector3 spot in LightSpots)
                        if ((int)spot.x / 100 == col && (int)spot.z / 100 == row) items.Add(Building(2, spot, 0));
                    block.itemList = items.ToArray();
                    map.blockLine[row].blockLine[col] = block;
                }
            }
            return map;
        }

        static BuildingInfo Building(int index, Vector3 position, float yaw)
        {
            BuildingInfo b = new BuildingInfo();
            b.index = index;
            b.position = position;
            b.rotation = new Vector3(0, yaw % 360, 0);
            return b;
        }

        static BuildingPool MakePool(GameObject parent, string name, string prefab)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            BuildingPool pool = go.AddComponent<BuildingPool>();
            // These paths are the ones RegisterPrefabs passes to Engine.RegisterPrefab; the as
            // cast leaves objPrefab null if the load is not a GameObject.
            pool.objPrefab = Resources.Load(prefab) as GameObject;
            return pool;
        }

        /// <summary>A lamp post: 8 m high, a box collider on the Building layer, no Rigidbody at rest.</summary>
        static GameObject MakeStreetLight()
        {
            GameObject go = new GameObject("StreetLight");
            go.layer = LayerMask.NameToLayer("Building");
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(0.6f, 8f, 0.6f);
            box.center = new Vector3(0, 4f, 0);
            go.AddComponent<StreetLight>();
            return go;
        }

        /// <summary>
        /// The HUD minimap and the big map's camera under one root (minimapclick), 1 map unit = 5 m.
        /// The modes' minimap markers (minimapFlaginfo, made by the city's part before this one) move
        /// under the root, turn with the map and are the big map's tap targets.
        /// </summary>
        static void BuildMinimap()
        {
            GameObject root = new GameObject("Minimap");
            root.transform.position = MinimapOrigin;
            Minimap minimap = root.AddComponent<Minimap>();
            minimap.minimap = root.transform;
            minimap.miniMapObj = Child(root, "miniMapObj", new Vector3(0, -100, 0));
            minimap.minimapframe = Child(root, "minimapframe", new Vector3(0, -110, 0)).transform;
            minimap.minimapPlayer = Child(root, "minimapPlayer", new Vector3(0, -396, 0));
            minimap.curDesFlag = Child(root, "curDesFlag", new Vector3(0, 100, 0)).transform;
            GameObject clickflag = Child(root, "clickflag", new Vector3(0, -393, 0));
            clickflag.SetActive(false);
            minimap.clickflag = clickflag.transform;
            LineRenderer line = Child(root, "pathline", Vector3.zero).AddComponent<LineRenderer>();
            line.useWorldSpace = true;
            minimap.linerenderer = line;
            minimap.tempList = new List<Vector3>();
            minimap.minimapFlags = new List<Transform>();
            minimap.isrotate = true;

            // The map plane the big map's taps hit, on the Minimap layer, under the route line.
            GameObject plane = Child(root, "minimapplane", (MapLow + MapHigh) * 0.5f + new Vector3(0, -398, 0));
            // The plane's centre is midway between the corners, at local (150, -398, 85), and its
            // collider spans the whole map, 300 by 170 map units.
            plane.layer = LayerMask.NameToLayer("Minimap");
            plane.AddComponent<BoxCollider>().size = new Vector3(MapHigh.x - MapLow.x, 1, MapHigh.z - MapLow.z);

            GameObject camObj = Child(root, "minimapCamera", new Vector3(MapHigh.x * 0.5f, -300, MapHigh.z * 0.5f));
            camObj.transform.localEulerAngles = new Vector3(90, 0, 0);
            Camera cam = camObj.AddComponent<Camera>();
            cam.orthographic = true;
            // The camera looks straight down over the map's centre from local y -300, 98 units
            // above the plane; an orthographic size of 60 shows 120 map units from top to bottom.
            cam.orthographicSize = 60;
            // Both masks are the single bit of the Minimap layer, so this camera renders only that
            // layer.
            cam.cullingMask = 1 << LayerMask.NameToLayer("Minimap");
            minimapCamera big = camObj.AddComponent<minimapCamera>();
            big.minimaplayer = 1 << LayerMask.NameToLayer("Minimap");
            big.minimapclick = root.transform;
            big.minimap = minimap;
            big.clickflag = clickflag.transform;
            big.isclick = true;
            big.leftlimit = Child(root, "leftlimit", MapLow + new Vector3(0, -300, 0)).transform;
            big.rightlimit = Child(root, "rightlimit", MapHigh + new Vector3(0, -300, 0)).transform;
            big.leftdown = Child(root, "leftdown", MapLow + new Vector3(0, -398, 0)).transform;
            big.rightup = Child(root, "rightup", MapHigh + new Vector3(0, -398, 0)).transform;
            big.UIlist = new List<UIWidget>();
            big.posflag = new List<minimapFlaginfo>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                minimapFlaginfo flag = go.GetComponent<minimapFlaginfo>();
                if (flag == null) continue;
                // Reparenting with worldPositionStays false keeps each marker's local position,
                // which becomes its offset from the minimap root.
                go.transform.SetParent(root.transform, false);
                big.posflag.Add(flag);
                minimap.minimapFlags.Add(go.transform);
            }
            camObj.SetActive(false);

            GameObject ctrl = new GameObject("MinimapController");
            ctrl.AddComponent<MinimapController>().minimap = minimap;
        }

        static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        public static void RegisterPrefabs()
        {
            Engine.RegisterPrefab("graphdata/FindWayEdit", () =>
            {
                GameObject go = new GameObject("FindWayEdit");
                go.AddComponent<Findwayedit>();
                return go;
            });
            Engine.RegisterPrefab("roadgrid/StreetLight", MakeStreetLight);
            for (int i = 0; i < 2; i++)
            {
                // kind is copied on each pass because a for loop's variable is shared by every
                // closure made in it; without the copy, each factory would see 2.
                int kind = i;
                Engine.RegisterPrefab("roadgrid/building" + kind, () =>
                {
                    GameObject go = new GameObject("building" + kind);
                    go.layer = LayerMask.NameToLayer("Building");
                    BoxCollider box = go.AddComponent<BoxCollider>();
                    // Kind 0 is 40 x 20 x 40 m and kind 1 is 40 x 30 x 40 m, with the centre at
                    // half height so each building stands on its origin.
                    box.size = new Vector3(40, 20 + 10 * kind, 40);
                    box.center = new Vector3(0, box.size.y * 0.5f, 0);
                    return go;
                });
            }
        }
    }
}
