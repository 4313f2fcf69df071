// Scene 2's pedestrians: the pool's pedestrian prefabs and the ragdoll pool prefab. Every body and
// ragdoll is built by Body, so ragdoll bones pair with the body's by index (SetChildPos); the
// city's guests, recipients and key persons need their models from AnimatedBody too.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class People
    {
        /// <summary>Pedestrian prefabs (Resources paths), boys and girls in turn.</summary>
        public static readonly string[] Walkers = { "people/walker0", "people/walker1", "people/walker2", "people/walker3" };
        /// <summary>Ragdolls in RagDollPool.npcRagdollList: one per walker (its ragdollindex), then a boy and a girl for the guests.</summary>
        public const int Ragdolls = 6;

        public static void Build()
        {
            NPCPoolController pool = new GameObject("NPCPoolController").AddComponent<NPCPoolController>();
            pool.npcObjPrefabs = new List<AIController>();
            foreach (string path in Walkers)
            {
                AIController ai = ((GameObject)Resources.Load(path)).GetComponent<AIController>();
                // Unset in the editor, so that OnDie takes the walker's ragdoll from the pool; the
                // serializer's stand-in made it an empty child.
                Object.DestroyImmediate(ai.ragDollObj);
                ai.ragDollObj = null;
                pool.npcObjPrefabs.Add(ai);
            }
        }

        public static void RegisterPrefabs()
        {
            for (int i = 0; i < Walkers.Length; i++) { int n = i; Engine.RegisterPrefab(Walkers[n], () => Walker(n)); }
            Engine.RegisterPrefab("ragdollpool/RagDollPool", RagDollPool);
        }

        /// <summary>
        /// A body: the model (the Animation's object, or ExpressMan's boot) with the skin and the
        /// bones, always in this order: skin, hips (spine (head), leg_l, leg_r).
        /// </summary>
        public static Transform Body(Transform parent, string name, int layer)
        {
            Transform model = Part(parent, name, layer);
            Part(model, "skin", layer).gameObject.AddComponent<SkinnedMeshRenderer>();
            Transform hips = Part(model, "hips", layer);
            hips.localPosition = new Vector3(0, 1f, 0);
            Transform spine = Part(hips, "spine", layer);
            spine.localPosition = new Vector3(0, 0.3f, 0);
            Part(spine, "head", layer).localPosition = new Vector3(0, 0.4f, 0);
            Part(hips, "leg_l", layer).localPosition = new Vector3(-0.15f, -0.5f, 0);
            Part(hips, "leg_r", layer).localPosition = new Vector3(0.15f, -0.5f, 0);
            return model;
        }

        /// <summary>A live body: Body with an Animation holding walk, walk2, two idles and "die".</summary>
        public static Animation AnimatedBody(Transform parent, string name, int layer)
        {
            Animation anim = Body(parent, name, layer).gameObject.AddComponent<Animation>();
            anim.clips = new[] { Clip("walk", 1f, WrapMode.Loop), Clip("walk2", 1f, WrapMode.Loop), Clip("idle0", 2f, WrapMode.Loop),
                Clip("idle1", 2.5f, WrapMode.Loop), Clip("die", 1.5f, WrapMode.ClampForever) };
            anim.clip = anim.clips[2];
            return anim;
        }

        static Transform Part(Transform parent, string name, int layer)
        {
            GameObject go = new GameObject(name);
            go.layer = layer;
            if (parent != null) go.transform.SetParent(parent, false);
            return go.transform;
        }

        static AnimationClip Clip(string name, float length, WrapMode wrap)
        {
            AnimationClip c = new AnimationClip(name);
            c.length = length;
            c.wrapMode = wrap;
            return c;
        }

        static AnimationClip Find(Animation anim, string name)
        {
            foreach (AnimationClip c in anim.clips) if (c.name == name) return c;
            return null;
        }

        /// <summary>Pedestrian n: on layer NPC, standing on its feet, collider and Rigidbody on the root.</summary>
        static GameObject Walker(int n)
        {
            int layer = LayerMask.NameToLayer("NPC");
            bool girl = n % 2 == 1;
            GameObject go = Part(null, girl ? "girl" + n : "boy" + n, layer).gameObject;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.9f, 0);
            box.size = new Vector3(0.6f, 1.8f, 0.6f);
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
            AIMovementMotor motor = go.AddComponent<AIMovementMotor>();
            AIController ai = go.AddComponent<AIController>();
            Animation anim = AnimatedBody(go.transform, "model", layer);

            ai.anima = anim;
            ai.moveMotor = motor;
            ai.isgirl = girl;
            ai.ragdollindex = n;
            ai.intervalTime = 1f;
            ai.skinObj = anim.transform.Find("skin").gameObject;
            ai.skinNormalMat = new Material();
            ai.skinNormalMat.name = "walker" + n;
            ai.skinappearmat = new Material();
            ai.skinappearmat.name = "walker" + n + "_appear";
            ai.skinObj.renderer.sharedMaterial = ai.skinNormalMat;

            ai.curState = new STATEInstance();
            ai.preState = new STATEInstance();
            ai.walkState = new WalkState();
            ai.idleState = new IdleState();
            ai.dieState = new DieState();
            ai.dodgeState = new DodgeState();
            foreach (STATEInstance s in new[] { ai.curState, ai.preState, ai.walkState, ai.idleState, ai.dieState, ai.dodgeState }) s.anima = anim;
            ai.walkState.speed = 1.3f + 0.1f * n;
            ai.walkState.animaClip = new[] { Find(anim, "walk") };
            ai.idleState.animaClip = new[] { Find(anim, "idle0"), Find(anim, "idle1") };
            ai.idleState.animaIndex = n % 2;
            ai.dieState.animaClip = new[] { Find(anim, "die") };
            ai.dodgeState.animaClip = new[] { Find(anim, "walk") };
            ai.dodgeState.endTime = 1f;
            return go;
        }

        static GameObject Ragdoll(Transform pool, string name)
        {
            return Body(pool, name, LayerMask.NameToLayer("Ragdoll")).gameObject;
        }

        static GameObject RagDollPool()
        {
            GameObject go = new GameObject("RagDollPool");
            RagDollPool pool = go.AddComponent<RagDollPool>();
            pool.npcRagdollList = new List<GameObject>();
            for (int i = 0; i < Ragdolls; i++) pool.npcRagdollList.Add(Ragdoll(go.transform, "ragdoll" + i));
            pool.kuaidiRagdoll = Ragdoll(go.transform, "kuaidiRagdoll");
            pool.fuwushengRagdoll = Ragdoll(go.transform, "fuwushengRagdoll");
            return go;
        }
    }
}
