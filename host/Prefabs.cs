// The prefabs that the game loads with Resources.Load: the eight player cars (PlayerCar/<name>,
// as GameController.carname lists them) and the skid-mark asset (skid/Skidmarks).
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        /// <summary>The car prefabs under Resources/PlayerCar, in GameController.carname's order.</summary>
        public static readonly string[] CarNames = { "TaxiCar", "ExpressCar", "xiaojiaoche", "Sportscar2", "Sportscar0", "Sportscar1", "Armoredcar", "Sportscar3" };

        /// <summary>Where a car starts: on the road that runs north from the crossing at (100, 100).</summary>
        public static readonly Vector3 Start = new Vector3(100f, 0f, 150f);

        public static void Register()
        {
            MenuScene.RegisterPrefabs();
            foreach (string n in CarNames)
            {
                string name = n;
                Engine.RegisterPrefab("PlayerCar/" + name, () => Car(name));
            }
            Engine.RegisterPrefab("skid/Skidmarks", () => new GameObject("Skidmarks").AddComponent<Skidmarks>().gameObject);
        }

        /// <summary>
        /// A player car: the root carries the script, a Rigidbody without gravity (the car drives
        /// level) and a car-sized box tagged "Player" on layer "PlayerCar"; camLookTra is the chase
        /// camera's target above the car, cam1 the fixed view's mount at the driver's eyes, and the
        /// body's renderer shares caroutmaterial, which GameController tints.
        /// </summary>
        static GameObject Car(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.position = Start;
            go.tag = "Player";
            go.layer = LayerMask.NameToLayer("PlayerCar");
            PlayerCarController car = go.AddComponent<PlayerCarController>();
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.mass = 1200f;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(2f, 1.5f, 4.5f);
            box.center = new Vector3(0f, 0.75f, 0f);

            car.camLookTra = Part(go, "camLookTra", new Vector3(0f, 1f, 0f));
            car.cam1 = Part(go, "cam1", new Vector3(0f, 1.3f, 0.2f));
            car.caroutmaterial = new Material();
            car.caroutmaterial.name = name + "_out";
            Part(go, "body", Vector3.zero).gameObject.AddComponent<MeshRenderer>().sharedMaterial = car.caroutmaterial;
            return go;
        }

        static Transform Part(GameObject car, string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.layer = car.layer;
            go.transform.SetParent(car.transform, false);
            go.transform.localPosition = at;
            return go.transform;
        }
    }
}
