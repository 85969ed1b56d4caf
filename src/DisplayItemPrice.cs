/*
 * Shows the store price of one of four products, chosen by the item index 0 to 3. Any other index
 * keeps the mesh's existing text.
 */
using UnityEngine;

public class DisplayItemPrice : MonoBehaviour {
	public int item;
	// Use this for initialization
	void Start () {
		
		tk2dTextMesh tm = transform.GetComponent<tk2dTextMesh>();
		
		switch(item)
		{
		case 0:
			tm.text = RunTimeData.ProductsManager.GetPrice("alchemist_potion").ToString();
			break;
		case 1:
			tm.text = RunTimeData.ProductsManager.GetPrice("brain_teaser").ToString();
			break;
		case 2:
			tm.text = RunTimeData.ProductsManager.GetPrice("demonessence").ToString();
			break;
		case 3: 
			tm.text = RunTimeData.ProductsManager.GetPrice("lucky_charm").ToString();
			break;
		}
		
		tm.Commit();
	}
}
