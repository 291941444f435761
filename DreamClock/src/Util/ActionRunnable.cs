/*
 * Wraps a .NET delegate as a Java runnable so it can be passed to Java APIs that take one.
 */
using System;
using Java.Lang;

namespace DreamClock.Util
{
	public class ActionRunnable : Java.Lang.Object, IRunnable
	{
		Action action;

		public ActionRunnable (Action action)
		{
			this.action = action;
		}

		public void Run ()
		{
			action ();
		}
	}
}
