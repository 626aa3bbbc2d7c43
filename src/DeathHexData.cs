/// <summary>
/// Plain data that pairs a hex axial coordinate with a robot id string, both set once by the
/// constructor.
/// </summary>
public class DeathHexData
{
    public AxCoord hexCoord;

    public string robotId;

    public DeathHexData(AxCoord hexCoord, string robotId)
    {
        this.hexCoord = hexCoord;
        this.robotId = robotId;
    }
}
