// Stand-in for the CAD host's proxy template, not the host's own: each call writes its name and the
// values filled in for the placeholders.
using System;

namespace Autodesk.SubassemblyComposer.CivilRuntime
{
	public class %SubassemblyClassName_Proxy%
	{
		private const string Filled = " %SubassemblyClassName_Proxy% %XamlFileName_Proxy% %Version_Proxy%";

		public void Draw()
		{
			Console.WriteLine("Draw" + Filled);
		}

		public void GetLogicalNames()
		{
			Console.WriteLine("GetLogicalNames" + Filled);
		}

		public void GetInputParameters()
		{
			Console.WriteLine("GetInputParameters" + Filled);
		}

		public void GetOutputParameters()
		{
			Console.WriteLine("GetOutputParameters" + Filled);
		}
	}
}
