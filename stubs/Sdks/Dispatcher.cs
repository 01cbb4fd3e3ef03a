// Runs the SDK stand-ins' callbacks on a later frame, as the real SDKs answer asynchronously.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sdks
{
	public class Dispatcher : MonoBehaviour
	{
		static Dispatcher instance;
		readonly Queue<Action> queue = new Queue<Action>();

		/// <summary>Queues a callback for the next frame (from any thread, once the dispatcher exists).</summary>
		public static void Later(Action action)
		{
			if (!instance)
			{
				var g = new GameObject("SdkDispatcher");
				DontDestroyOnLoad(g);
				instance = g.AddComponent<Dispatcher>();
			}
			lock (instance.queue) instance.queue.Enqueue(action);
		}

		void Update()
		{
			for (int n = queue.Count; n > 0; n--)
			{
				Action a;
				lock (queue) a = queue.Dequeue();
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
