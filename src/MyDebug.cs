/// <summary>
/// Stands in for Debug where a script aliases it (using Debug = MyDebug), so that logging can be
/// left out. It has no members because no script calls any.
/// </summary>
public static class MyDebug
{
}
