/*
 * Holds ragdoll GameObjects for ordinary NPCs and for two key characters, and parks them under
 * itself when they are returned. Get methods hand out the stored object reference, and recycle
 * methods reparent it to this pool, zero its local position and rotation and deactivate it with
 * its children. Only the first instance to run Awake becomes the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagDollPool : MonoBehaviour
{

	public static RagDollPool instance;

	public List<GameObject> npcRagdollList;
	public GameObject temp;

	public GameObject fuwushengRagdoll;

	public GameObject kuaidiRagdoll;

	private GameObject tempobj;
	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
	}

	public GameObject GetNpcRagdoll (int index){
		// An index that is negative or not below the list count yields null instead of throwing.
		if (npcRagdollList.Count <= index || index < 0) {
			return null;
		}
		return npcRagdollList [index];
	}

	public void RecycleNpcRagdoll (GameObject obj)
	{
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.SetActiveRecursively (false);
	}

	/// <summary>
	/// Reads the same npcRagdollList as GetNpcRagdoll, with the same bounds check.
	/// </summary>
	public GameObject GetGuestRagdoll (int index)
	{
		if (npcRagdollList.Count <= index || index < 0) {
			return null;
		}
		return npcRagdollList [index];
	}

	public void RecycleGuestRadoll (GameObject obj)
	{
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.SetActiveRecursively (false);
	}

	public GameObject GetkeypersonRagdoll(bool iskuaidi){
		if (iskuaidi) {
			return kuaidiRagdoll;
		}
		else{
			return fuwushengRagdoll;
		}
	}

	/// <summary>
	/// A true flag resets kuaidiRagdoll, matching GetkeypersonRagdoll(true); a false flag resets
	/// fuwushengRagdoll.
	/// </summary>
	public void RecycleKeypersonRagdoll(bool istakeout){
		if (istakeout) {
			kuaidiRagdoll.transform.parent = transform;
			kuaidiRagdoll.transform.localPosition = Vector3.zero;
			kuaidiRagdoll.transform.localRotation = Quaternion.identity;
			kuaidiRagdoll.SetActiveRecursively (false);
		} else {
			fuwushengRagdoll.transform.parent = transform;
			fuwushengRagdoll.transform.localPosition = Vector3.zero;
			fuwushengRagdoll.transform.localRotation = Quaternion.identity;
			fuwushengRagdoll.SetActiveRecursively (false);
		}
	}
}
