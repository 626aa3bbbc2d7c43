/// <summary>
/// Title-scene controller that only stores the RTScene it was initialized with.
/// </summary>
public class RTController : MVCControllerBase<RTModel>
{
    public RTScene menuTitleScene;

	#region Communication
    public virtual void Init(RTScene menuTitleScene)
    {
        this.menuTitleScene = menuTitleScene;
    }
	#endregion
}
