/*
 * Writes the money amount into the label once at Start, so later changes don't show.
 */
using UnityEngine;

public class UILabelApplyCoins : MonoBehaviour {
  void Start() {
    GetComponent<UILabel>().text = RunTimeData.Money.ToString();
  }
}
