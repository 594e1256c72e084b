/// <summary>
/// A plain class with one shared instance, made on first use of I.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }

            return instance;
        }
    }
}
