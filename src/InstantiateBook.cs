/*
 * At start, gives each book except the one named Ghost the shared mission panel, grid, home
 * button, and this object as its chapters.
 */
using UnityEngine;

public class InstantiateBook : MonoBehaviour 
{
	public int[] nbMissions;

	public GameObject  panelMissions;

	public HomeOrReturnMission homeButton;

	public Transform grid;
	public GameObject[] books;

	void		Start()
	{
		foreach (GameObject book in books)
		{
			if (book.name.Equals("Ghost"))
				continue;

			Book b = book.GetComponent<Book>();

			b.MissionPanel = panelMissions;
			b.Chapters = gameObject;

			b.GridTransform = grid;
			b.HomeButton = homeButton;
		}
	}

	public void destroyButtons()
	{
		// Every grid child must carry a CreateMissionPhaseButton, or this call throws.
		for (int i = 0; i < grid.childCount; ++i)
		{
			grid.GetChild(i).GetComponent<CreateMissionPhaseButton>().DestroyButton();
		}
	}
}
