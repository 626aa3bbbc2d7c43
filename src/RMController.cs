/// <summary>
/// Controller over an RMModel that only stores the scene passed to Init.
/// </summary>
public class RMController : MVCControllerBase<RMModel>
{
    public RMScene scene { get; private set; }

    public void Init(RMScene scene)
    {
        this.scene = scene;
    }
}
