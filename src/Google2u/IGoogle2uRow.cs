/// <summary>
/// A generated spreadsheet row. Every cell can be read back as a string by column index or name.
/// </summary>
public interface IGoogle2uRow
{
	int Length { get; }
	string this[int i] { get; }
	string GetStringDataByIndex(int index);
	string GetStringData(string colID);
}
