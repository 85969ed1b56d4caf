/// <summary>
/// A start-up loader: InitLoader runs before LoadData.
/// </summary>
public interface ILoader
{
	void InitLoader();
	void LoadData();
}
