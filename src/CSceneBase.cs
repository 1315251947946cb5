/// <summary>
/// Base for per-scene setup hooks, each a no-op by default.
/// </summary>
public abstract class CSceneBase {
	
    public virtual void Init()
    {
    }

    public virtual void Destroy()
    {
    }

	public virtual void CompleteLoadLevel()
	{
	}
}
