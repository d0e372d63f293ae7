/// <summary>
/// Plain data holder with three settable string properties and no behaviour.
/// </summary>
public class VersionObject
{ 
    public VersionObject()
    {
    }

    public string P
    {
        get;
        set;
    }

    public string D
    {
        get;
        set;
    }

    public string M
    {
        get;
        set;
    } 
}
