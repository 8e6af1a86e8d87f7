using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Generic;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// LinkedFader is part of FadeManager, used to apply intensities to DMX data after proper fade state is determined.
	/// </summary>
	public class LinkedFader : BaseFader, ILinkedFader
	{
		/// <summary>
		/// Argument order differs from the base constructor, where data comes last.
		/// </summary>
		public LinkedFader( string fadeKey, IList<FaderData> data, Action preAction, Action postAction )
			: base( fadeKey, preAction, postAction, data )
		{
		}
	}
}
