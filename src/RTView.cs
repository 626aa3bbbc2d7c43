/// <summary>
/// Title-scene view holding the title menu view and the pressAUiView fader.
/// </summary>
public class RTView : MVCViewBase<RTModel, RTController>
{
	#region Variables
	public TitleMenuSceneView titleMenuSceneView;
	public CanvasGroupFader pressAUiView;
	#endregion

	#region Communication
	#endregion
}
