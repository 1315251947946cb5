/// <summary>
/// Contract for objects that run a collection step when MarkCollect is called.
/// </summary>
public interface IMark
{
    void MarkCollect();
}
