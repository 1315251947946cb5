/*
 * Stands in for Firebase (Firebase, Firebase.Messaging): the dependency check answers Available at
 * once, and its continuation runs on the caller's thread; the host delivers push messages with
 * FirebaseMessaging.Deliver(title, body), which raises MessageReceived.
 */
using System;
using Tasks = System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available }

	/// <summary>A task that is already done; ContinueWith runs the continuation at once, on this thread.</summary>
	public class DoneTask<T> : Tasks.Task<T>
	{
		public DoneTask(T result) : base(() => result) { RunSynchronously(); }

		public new Tasks.Task ContinueWith(Action<Tasks.Task<T>> continuation)
		{
			continuation(this);
			return CompletedTask;
		}
	}

	public class FirebaseApp
	{
		public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

		public static DoneTask<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return new DoneTask<DependencyStatus>(DependencyStatus.Available);
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public class FirebaseMessage
	{
		public FirebaseNotification Notification { get; set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; set; }
	}

	public class TokenReceivedEventArgs : EventArgs { }

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		/// <summary>The host's push message: raised to MessageReceived at once.</summary>
		public static void Deliver(string title, string body)
		{
			var message = new FirebaseMessage { Notification = new FirebaseNotification { Title = title, Body = body } };
			MessageReceived?.Invoke(null, new MessageReceivedEventArgs { Message = message });
		}
	}
}
