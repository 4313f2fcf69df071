/*
 * Sizes grid cells as fractions of the panel in Awake, e.g. height 640 * 0.25 = 160.
 */
using UnityEngine;

public class uiGridauto : MonoBehaviour {
	public UIGrid grid;
	public UIPanel panel;
	public float heightRotio;
	public float widthRotio;
	void Awake () {
		grid.cellHeight=panel.height*heightRotio;
		grid.cellWidth=panel.width*widthRotio;
	}
}
