// Stand-in for the sign-in/billing SDK's companion plugin: HerculesPlugin and HerculesVar<T>.

/// <summary>
/// The plugin's calls do nothing here.
/// </summary>
public static class HerculesPlugin
{
    public static void InitializeHercules()
    {
    }

    public static void SetUserId(string userId)
    {
    }
}

/// <summary>
/// A variable of T that keeps its value. It converts from T and back to T implicitly, so the
/// game's arithmetic and comparisons (var * float, var + int, var - int, var &lt; int, and the
/// casts to float and int) work on the value. A variable never changes once made (an
/// assignment makes a new one), so two fields holding the same one never affect each other. An
/// unset (null) variable reads as default(T).
/// </summary>
public class HerculesVar<T>
{
    private readonly T value;

    public HerculesVar(T value)
    {
        this.value = value;
    }

    public static implicit operator HerculesVar<T>(T value)
    {
        return new HerculesVar<T>(value);
    }

    public static implicit operator T(HerculesVar<T> variable)
    {
        return ReferenceEquals(variable, null) ? default(T) : variable.value;
    }

    public override string ToString()
    {
        return value == null ? string.Empty : value.ToString();
    }
}
