/*
 * Writes the pond count as done/total every frame, and the repaired share of objects as a whole
 * percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PondPanel : MonoBehaviour {

  public Text pondCountText;
  public Text natureRepairedText;
	
	void Update () {
    pondCountText.text = GameManager.Instance.PondsRevitalized + "/" + GameManager.Instance.TotalPondsCount;
    // The float cast makes 1 of 3 show 33% rather than 0%.
    natureRepairedText.text = ((float)GameManager.Instance.ObjRepaired / GameManager.Instance.TotalObjectCount * 100).ToString("F0") + "%";
	}
}
