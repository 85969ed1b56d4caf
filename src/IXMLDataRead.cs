/// <summary>
/// Reads one XML data file into RunTimeData.
/// </summary>
public interface IXMLDataRead
{
	void Load();
}
