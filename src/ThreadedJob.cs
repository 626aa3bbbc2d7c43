using System.Threading;

/// <summary>
/// Runs ThreadFunction on a thread of its own. The main thread polls Update once a frame; the
/// first Update after the work is done calls OnFinished there. A job can be started again once done.
/// </summary>
public abstract class ThreadedJob
{
	private readonly object handle = new object();
	private bool isDone;
	private Thread thread;

	public bool IsDone
	{
		get
		{
			lock (handle)
			{
				return isDone;
			}
		}
		private set
		{
			lock (handle)
			{
				isDone = value;
			}
		}
	}

	public virtual void Start()
	{
		IsDone = false;
		thread = new Thread(Run);
		thread.IsBackground = true;
		thread.Start();
	}

	/// <summary>
	/// Work done off the main thread: it must not touch engine objects.
	/// </summary>
	protected abstract void ThreadFunction();

	/// <summary>
	/// Runs on the main thread, from the Update that sees the job done.
	/// </summary>
	protected virtual void OnFinished()
	{
	}

	/// <summary>
	/// True once the job is done and OnFinished has run.
	/// </summary>
	public virtual bool Update()
	{
		if (IsDone)
		{
			OnFinished();
			return true;
		}
		return false;
	}

	private void Run()
	{
		ThreadFunction();
		IsDone = true;
	}
}
