// Stand-in for the CAD host that loads the subassembly, not the host itself: it loads Subassembly.dll
// beside it, creates the class and makes the host's four calls. ProxyDllTemplate.tpl beside it stands
// in for the host's template.
using System;
using System.IO;
using System.Reflection;

namespace Host
{
	internal static class Program
	{
		private static void Main()
		{
			Assembly subassembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Subassembly.dll"));
			Type type = subassembly.GetType("Subassembly.RStO12_Tafel_2_Zeile_1_2_V2019", true);
			object instance = Activator.CreateInstance(type);
			foreach (string call in new string[] { "GetLogicalNames", "GetInputParameters", "GetOutputParameters", "Draw" })
			{
				type.GetMethod(call).Invoke(instance, null);
			}
		}
	}
}
