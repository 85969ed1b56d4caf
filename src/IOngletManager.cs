using UnityEngine;

/// <summary>
/// The tabs ("onglets") a Slider scrolls, and the big tab that shows the one clicked.
/// </summary>
public interface IOngletManager
{
	int ActiveOnglet();
	GameObject[] Onglets();
	void hideOnglet(bool val);
	void hideBigOnglet(bool val);
	void setBigOngletData(int i);
	bool bigOngletClicked();
}
