/// <summary>
/// How the AI plays.
/// </summary>
public interface IAttitude
{
	bool Play();
	void ChooseConflict();
}
