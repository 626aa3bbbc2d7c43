/// <summary>
/// Persistent component on which objects that are not MonoBehaviours (states, models, AI
/// controllers) start and stop their coroutines.
/// </summary>
public class MonoBehaviourProxy : PersistentMonoSingleton<MonoBehaviourProxy>
{
}
