using UnityEngine;

public class FocusOnMission : MonoBehaviour
{
	public void		init(int book)
	{
		int currentMissionConsidered = RunTimeData.CurrentMissionIndex;

		if (book == -1)
			currentMissionConsidered = 0;
		else
		{
			// Makes the global mission index relative to this book, capped at the book's last
			// mission.
			currentMissionConsidered -= Book.getPastMission(book);
			if (currentMissionConsidered >= Book.getNumberMission(book))
				currentMissionConsidered = Book.getNumberMission(book) - 1;
		}

		// Each mission page is 1680 units wide, so mission 3 gives a target of -5040; the index is
		// clamped to 0..11.
		int moveOnTarget = -1680 * Mathf.Clamp(currentMissionConsidered, 0, 11);

		SpringPanel panel = GetComponent<SpringPanel>();

		panel.target = new Vector3(moveOnTarget, transform.localPosition.y, transform.localPosition.z);
	}
}
