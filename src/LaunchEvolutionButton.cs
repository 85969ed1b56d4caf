/*
 * Evolution or fusion launch button: it stores the cost, asks for confirmation when the cost is
 * affordable and otherwise shows a need-more-coins popup.
 */
using UnityEngine;

public class LaunchEvolutionButton : Button {

	private int _cost;
	private bool _enable = false;
    protected override void myUpdate()
    {
		// Enables once money reaches the cost; nothing here disables it again.
		if (!_enable && RunTimeData.Money >= _cost)
		{
			_enable = true;
		}
    }
	public void initButton(sPlayerCard baseCard, bool fusion, int cost)
	{
		// Configures the object named EvolutionButton, which need not be this one.
		GameObject go = GameObject.Find("EvolutionButton");
		tk2dTextMesh tk = go.transform.FindChild("Text").GetComponent<tk2dTextMesh>();
		_cost = cost;
		tk.text = (fusion) ? "fusion" : "evolution";
		tk.Commit();
		go.GetComponent<Button>().setColor(new Color((106f/255f), 242f/255f, 234f/255f));
		if (cost <= RunTimeData.Money)
			_enable = true;
		else
			_enable = false;
	}

    protected override void ActivateButton()
    {
		if (_enable)
		{
			_clicable = false;
		    GameObject popup = Instantiate(Resources.Load("Prefab/Popup/ConfirmPopUp")) as GameObject;
			popup.GetComponent<ConfirmPopUp>().initBox(_cost, RunTimeData.PlayerCard.Card.id);
		}
		else
			Instantiate(Resources.Load("Prefab/Popup/NeedMoreCoinsPopup"));
    }
}
