using UnityEngine;

public class RankingDisplay : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		tk2dTextMesh textTitle = transform.FindChild ("Rank").GetComponent<tk2dTextMesh>();

		textTitle.text = RankManager.getTitle (RunTimeData.MultiGame);
		textTitle.Commit ();
		displayBar();
	}

	void displayBar()
	{
		tk2dTextMesh barText = transform.FindChild("Bar").FindChild("State").GetComponent<tk2dTextMesh>();
		tk2dTextMesh currentTitle = transform.FindChild("Current").GetComponent<tk2dTextMesh>();
		tk2dTextMesh nextTitle = transform.FindChild("Next").GetComponent<tk2dTextMesh>();

		GameObject barObject =  transform.FindChild("Bar").FindChild("foreground").gameObject;
		// Bar width is the fight count divided by the next threshold, scaled from the current
		// width. Example: 100 of 125 gives 0.8. At top rank there is no next threshold (0): the
		// bar stays full.
		int next = RankManager.getNbFightForNextRank(RunTimeData.MultiGame);
		float newScale = (next == 0 ? 1f : (float)RunTimeData.MultiGame / (float)next)*barObject.transform.localScale.x;
		barObject.transform.localScale = new Vector3(newScale,barObject.transform.localScale.y,barObject.transform.localScale.z);
		// After scaling, the bar is re-centred on the background and shifted so both
		// left edges line up, keeping it filled from the left. The z offset of -0.5 draws it in
		// front.
		barObject.transform.position = (transform.FindChild("Bar").FindChild("background")).gameObject.transform.position;
		float backgroundLeft = (transform.FindChild("Bar").FindChild("background")).gameObject.transform.position.x
				- (transform.FindChild("Bar").FindChild("background")).gameObject.renderer.bounds.size.x/2;
		float barLeft = barObject.transform.position.x
				- barObject.renderer.bounds.size.x/2;
		barObject.transform.position +=  new Vector3(backgroundLeft-barLeft,0,-0.5f);
		

		barText.text = RunTimeData.MultiGame.ToString() + (next == 0 ? "" : "/"+ next.ToString());
		barText.Commit();

		// Copies the label set in Start, so displayBar must run after that assignment.
		currentTitle.text = transform.FindChild ("Rank").GetComponent<tk2dTextMesh>().text;
		currentTitle.Commit();

		nextTitle.text = RankManager.getNextTitle(RunTimeData.MultiGame);
		nextTitle.Commit();

	}
}
