/// <summary>
/// Declares no fields or methods, so its instances carry no data.
/// </summary>
public class SubActionData
{
}
