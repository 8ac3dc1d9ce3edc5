// Stands in for UnityEngine.Advertisements.ShowOptions: how the caller hears the end of an ad.
using System;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}
}
