/*
 * Trigger flag that turns true once while a Player-tagged collider stays inside and the player
 * car's absolute speed is under 1, and resets when that collider leaves.
 */
using UnityEngine;

public class Checkcollider : MonoBehaviour {
	public bool isEnter;
	public bool firstFlag;
	void OnTriggerStay(Collider other){
		if(other.transform.CompareTag("Player") && firstFlag && Mathf.Abs(PlayerCarController.instance.currentSpeed) < 1){
			isEnter = true;
			firstFlag = false;
		}
	}
	void OnTriggerExit(Collider other){
		if(other.transform.CompareTag("Player")){
			isEnter = false;
			firstFlag = true;
		}
	}
	void Awake(){
		firstFlag = true;
	}
}
