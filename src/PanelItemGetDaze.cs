/*
 * Holds an image prefab. ShowGetItem has an empty body and does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelItemGetDaze : MonoBehaviour {
	[SerializeField] Image ImageProty;

	public void ShowGetItem(List<string> paths, string strContent){
	}
}
