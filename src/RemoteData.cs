/// <summary>
/// Base for remotely configured values: the constructor starts invalid and empty, then lets the
/// subclass's ParseRemoteData fill Data and decide IsValid.
/// </summary>
public abstract class RemoteData<T>
{
    public RemoteData(string GTMParameterValue)
    {
        IsValid = false;
        Data = default(T);
        ParseRemoteData(GTMParameterValue);
    }
    public bool IsValid { get; protected set; }
    public T Data { get; protected set; }

    protected abstract void ParseRemoteData(string data);
}
