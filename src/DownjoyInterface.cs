/// <summary>
/// Declares an empty public class with no state or behaviour.
/// </summary>
public class DownjoyInterface
{
}
