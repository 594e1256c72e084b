/// <summary>
/// Empty base passed to View.Setup; callers pass null when a view needs nothing.
/// </summary>
public class ViewParams
{
}
