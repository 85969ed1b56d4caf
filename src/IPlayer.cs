/// <summary>
/// A side of a battle, asked by Game to play its turn and to choose a conflict.
/// </summary>
public interface IPlayer
{
	bool Play();
	bool ChooseConflict();
}
