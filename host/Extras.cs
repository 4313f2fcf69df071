// Scene helpers, debug overlays and editor tools placed in the menu and the city.
// Menu: the frame-rate and device overlays (GUIText, which `show` prints), a full-screen backdrop
// sized to the screen (AdapttoScreen), a clipped list whose cells are fractions of its panel
// (uiGridauto) and the editor tool that reads the list items' numbers (TestStringToInt).
// City: the frame-rate overlay, a roadside sign that turns to the chase camera and knows when it
// is drawn (LookatPlayer, ObjIsrendering), a figure whose clips play in turn (MyAnimaQue), the
// free-view orbit pivot (CameraTouchOrbit), a loop of AI waypoints (WayPoints), and, far outside
// the roads, the editor tools with the block maps and building pools they work on
// (buildingpoolEdit, CopyBuildingInfo, InitBuildingPool, InitStrait). The editor ran a tool when
// its flag was ticked in the inspector; here one sets the flag and runs a frame.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Extras
    {
        /// <summary>Corner of the editor tools' block maps: far from the city's roads.</summary>
        static readonly Vector3 EditorArea = new Vector3(5000, 0, 5000);
        /// <summary>The building prefabs of the editor's pools (Resources paths), registered with
        /// the scene that uses them.</summary>
        static readonly string[] BuildingPrefabs = { "editorbuilding/house", "editorbuilding/shop" };

        static GameObject Obj(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>The frame-rate readout: a GUIText that FPS fills every half second.</summary>
        static void Fps()
        {
            GameObject fps = Obj("FPS", null);
            fps.AddComponent<GUIText>();
            fps.AddComponent<FPS>();
        }

        public static void Menu()
        {
            Fps();
            // Screen size, memory sizes and quality; the serializer gives each of its four GUIText
            // fields a child named after it.
            Obj("test", null).AddComponent<test>();

            Transform ui = Obj("ExtrasUI", null).transform;
            UISprite back = Obj("screenback", ui).AddComponent<UISprite>();
            back.height = UIPanel.uiHeight;
            back.gameObject.AddComponent<AdapttoScreen>().m_uiwidget = back;

            UIPanel panel = Obj("listpanel", ui).AddComponent<UIPanel>();
            panel.clipSize = new Vector2(800, 320);
            GameObject grid = Obj("listgrid", panel.transform);
            uiGridauto auto = grid.AddComponent<uiGridauto>();
            auto.grid = grid.AddComponent<UIGrid>();
            auto.panel = panel;
            auto.heightRotio = 0.25f;
            auto.widthRotio = 1f;
            for (int i = 0; i < 4; i++) Obj("listitem" + i, grid.transform);

            Obj("TestStringToInt", null).AddComponent<TestStringToInt>().rootObj = grid;
        }

        public static void City()
        {
            Fps();

            GameObject sign = Obj("billboard", null);
            sign.transform.position = new Vector3(0, 3, 30);
            sign.AddComponent<MeshRenderer>();
            sign.AddComponent<LookatPlayer>();
            sign.AddComponent<ObjIsrendering>();

            GameObject man = Obj("animaman", null);
            man.transform.position = new Vector3(6, 0, 30);
            Animation anim = man.AddComponent<Animation>();
            foreach (string clip in new[] { "idle", "walk", "wave" }) anim.AddClip(new AnimationClip(clip), clip);
            man.AddComponent<MyAnimaQue>().anima = anim;

            CameraTouchOrbit orbit = Obj("CameraTouchOrbit", null).AddComponent<CameraTouchOrbit>();
            orbit.xMinLimit = -180;
            orbit.xMaxLimit = 180;

            WayPoints way = Obj("WayPoints", null).AddComponent<WayPoints>();
            Vector3[] loop = { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(100, 0, 100), new Vector3(0, 0, 100) };
            way.points = new Transform[loop.Length];
            for (int i = 0; i < loop.Length; i++)
            {
                way.points[i] = Obj("point" + i, way.transform).transform;
                way.points[i].position = loop[i];
            }

            EditorTools();
        }

        /// <summary>
        /// Two pools (house, shop) in a BuildingPoolList, a 2x2 block map whose blocks list the
        /// buildings to place, an empty map of the same size to copy into, and the tools.
        /// </summary>
        static void EditorTools()
        {
            Transform root = Obj("EditorTools", null).transform;
            root.position = EditorArea;

            BuildingPoolList pools = Obj("BuildingPoolList", root).AddComponent<BuildingPoolList>();
            pools.poolList = new List<BuildingPool>();
            foreach (string path in BuildingPrefabs)
            {
                string name = path.Substring(path.IndexOf('/') + 1);
                Engine.RegisterPrefab(path, () => { GameObject b = new GameObject(name); b.AddComponent<MeshRenderer>(); return b; });
                BuildingPool pool = Obj(name + "pool", pools.transform).AddComponent<BuildingPool>();
                pool.objPrefab = (GameObject)Resources.Load(path);
                pools.poolList.Add(pool);
            }

            BlockMapDateNew map = BlockMap("BlockMapDateNew", root);
            for (int row = 0; row < 2; row++)
                for (int col = 0; col < 2; col++)
                {
                    // Block (row, col) lists row + col buildings along its lower edge: block (0,0)
                    // stays empty; houses and shops take turns.
                    BuildingInfo[] list = new BuildingInfo[row + col];
                    for (int k = 0; k < list.Length; k++)
                        list[k] = new BuildingInfo
                        {
                            index = k % 2,
                            position = EditorArea + new Vector3(100 * col + 25 + 50 * k, 0, 100 * row + 20),
                            rotation = new Vector3(0, 90 * k, 0)
                        };
                    map.blockLine[row].blockLine[col].buildingList = list;
                }
            BlockMapDateNew copy = BlockMap("BlockMapCopy", root);

            buildingpoolEdit edit = Obj("buildingpoolEdit", root).AddComponent<buildingpoolEdit>();
            edit.BMDN = map;
            edit.BPL = pools;
            CopyBuildingInfo copier = Obj("CopyBuildingInfo", root).AddComponent<CopyBuildingInfo>();
            copier.source = map;
            copier.target = copy;
            Obj("InitBuildingPool", root).AddComponent<InitBuildingPool>().poolList = pools;
            // Its roadList is the scene's roadInfoListNew, as the serializer wires it.
            Obj("InitStrait", root).AddComponent<InitStrait>();
        }

        /// <summary>A block map of 2 rows of 2 blocks (100 units each) from the editor corner.</summary>
        static BlockMapDateNew BlockMap(string name, Transform parent)
        {
            BlockMapDateNew map = Obj(name, parent).AddComponent<BlockMapDateNew>();
            map.startX = (int)EditorArea.x;
            map.startY = (int)EditorArea.z;
            map.endX = map.startX + 200;
            map.endY = map.startY + 200;
            map.blockLine = new BlockLineNew[2];
            for (int row = 0; row < 2; row++)
            {
                map.blockLine[row] = new BlockLineNew { blockLine = new BlockDateNew[2] };
                for (int col = 0; col < 2; col++) map.blockLine[row].blockLine[col] = new BlockDateNew();
            }
            return map;
        }
    }
}
