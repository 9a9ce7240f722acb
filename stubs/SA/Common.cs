// Stands in for Stan's Assets common code (SA.Common.Pattern.Singleton, SA.Common.Models.Result) and its delivery of native callbacks.
using System;
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>Instance creates its own GameObject with the component on first use (kept across scene loads).</summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		/// <summary>Runs a native answer on a later frame, as the device sends it back; handlers on destroyed objects are skipped.</summary>
		protected void Answer<TResult>(Func<Action<TResult>> handlers, TResult result)
		{
			StartCoroutine(AnswerLater(handlers, result));
		}

		private static IEnumerator AnswerLater<TResult>(Func<Action<TResult>> handlers, TResult result)
		{
			yield return null;
			Action<TResult> all = handlers();
			if (all == null)
				yield break;
			foreach (Action<TResult> handler in all.GetInvocationList())
			{
				UnityEngine.Object owner = handler.Target as UnityEngine.Object;
				if (ReferenceEquals(owner, null) || owner != null)
					handler(result);
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public int Code { get; private set; }
		public string Message { get; private set; }

		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}

		public override string ToString()
		{
			return Code + " " + Message;
		}
	}

	public class Result
	{
		public Error Error { get; private set; }
		public bool IsSucceeded { get { return Error == null; } }

		public Result(Error error = null)
		{
			Error = error;
		}
	}
}
