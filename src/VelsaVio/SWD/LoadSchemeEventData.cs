/*
 * Event arguments that carry the scheme text; SWDEditorView passes it to ActionSequence.Load.
 */
using System;

namespace VelsaVio.SWD
{
	public class LoadSchemeEventData : EventArgs
	{
		public string Scheme { get; private set; }

		public LoadSchemeEventData(string scheme)
		{
			Scheme = scheme;
		}
	}
}
