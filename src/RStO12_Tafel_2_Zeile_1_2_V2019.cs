using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Reflection;

using System.Windows.Forms;
using Microsoft.CSharp;

namespace Subassembly
{
    /// <summary>
    /// Forwards calls to a type in a helper library that is rebuilt from a template when missing or
    /// stale, then loaded once per process by the static constructor.
    /// </summary>
    internal class RStO12_Tafel_2_Zeile_1_2_V2019
	{
		static private object _subassemblyProxy = null;  
		static private MethodInfo _DrawMethod = null;
		static private MethodInfo _GetLogicalNamesMethod = null;
		static private MethodInfo _GetInputParametersMethod = null;
		static private MethodInfo _GetOutputParametersMethod = null;
		static RStO12_Tafel_2_Zeile_1_2_V2019()
		{    
			string dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string proxyDllPath = Path.Combine(dllPath, "1214c80e600d475db0a68c5afb7a891d_Proxy.dll");
			string appPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			string proxyTemplatePath = Path.Combine(appPath, "ProxyDllTemplate.tpl");
			bool needToRecompile = false;
			
			//Check if the proxy.dll needs to be destoried and re-created
			if(!File.Exists(proxyDllPath))
			{
					needToRecompile = true;
			}
			else if (File.Exists(proxyTemplatePath))
			{
				//Load and compare the write time. This is to ensure that the proxy is  
				//is reloaded in every iterations in the development and debug stage
  			    DateTime proxyDllWriteTime = File.GetLastWriteTime(proxyDllPath);
    		    DateTime templateProxyTime = File.GetLastWriteTime(proxyTemplatePath);
				// Equal write times do not trigger a rebuild; only a template newer than the
				// library does.
				if(proxyDllWriteTime < templateProxyTime)
				{
				   needToRecompile = true;	
				}				
			}
			else
			{
			   //The template does not exist: the library is loaded as it is
			}
			
			// A library that exists with no template present is loaded without a rebuild.
			if(needToRecompile)
			{
				string sourceCodeTemplte = File.ReadAllText(proxyTemplatePath);
				
				//Fill out the template with the subassembly you are developing
				string sourcecode = sourceCodeTemplte.Replace("%SubassemblyClassName_Proxy%", "RStO12_Tafel_2_Zeile_1_2_V2019");
				sourcecode = sourcecode.Replace("%XamlFileName_Proxy%", "1214c80e600d475db0a68c5afb7a891d");
				sourcecode = sourcecode.Replace("%Version_Proxy%", "13.0.613.0");
				
				//Assmebly needs to be referenced
				string[] assemblyNeedToBeReferenced = new string[]{"System.Windows.Forms.dll","Microsoft.CSharp.dll","System.dll"};

				// Deleting first means a failed compile leaves no library behind, so the next
				// start tries to compile again.
				if (File.Exists(proxyDllPath))  File.Delete(proxyDllPath);	
				CompileCodes(sourcecode,assemblyNeedToBeReferenced,proxyDllPath);
			}
			
			InitializeMethods(proxyDllPath);
		}
	
		private static void InitializeMethods(string dllFile)
		{
			// Any load or lookup failure escapes the static constructor with its cause, as a failed
			// compile does.
			try
			{
				//Load you dll file as an assembly
				Assembly proxyAssembly = Assembly.LoadFrom(dllFile);  
				//Get the type using the class name you are defining in the template
				Type subassemblyProxy = proxyAssembly.GetType("Autodesk.SubassemblyComposer.CivilRuntime.RStO12_Tafel_2_Zeile_1_2_V2019", true);
	    
				//Get the methods
				_DrawMethod = subassemblyProxy.GetMethod("Draw");
				// GetMethod returns null when a name is absent, so a template lacking one of these
				// methods only fails when that call is made.
				_GetLogicalNamesMethod = subassemblyProxy.GetMethod("GetLogicalNames");
				_GetInputParametersMethod = subassemblyProxy.GetMethod("GetInputParameters");
				_GetOutputParametersMethod = subassemblyProxy.GetMethod("GetOutputParameters");
 
				//Get the proxy object
				_subassemblyProxy = Activator.CreateInstance(subassemblyProxy);  
			}
			catch(Exception ex)
			{
				throw new ApplicationException("Failed to load the proxy library!", ex);
			}
		}
		
		/// <summary>
		/// An exception thrown here escapes the static constructor, so the class fails to
		/// initialize for the rest of the process.
		/// </summary>
		private static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
		{
			CompilerParameters compileParameters
				     = new CompilerParameters(assembliesReferenced, outputDLLPath, true);
			compileParameters.GenerateExecutable = false;
			
			using (CSharpCodeProvider provider = new CSharpCodeProvider())
			{
				CompilerResults result = provider.CompileAssemblyFromSource(compileParameters, new string[] {sourceCodes});
				
				if (result.Errors.HasErrors) 
				{
					string errors = "";
					foreach (CompilerError error in result.Errors)
					{
						errors += Environment.NewLine + error.ToString();
					}
					throw new ApplicationException("Failed to compile assembly from source!"+errors);
				}
			}

		}

		/// <summary>
		/// Each call passes no arguments and drops any return value from the proxy method.
		/// </summary>
		public void Draw()
		{
			//Simply call the method in the proxy object
			_DrawMethod.Invoke(_subassemblyProxy, null);
		} 

			public void GetLogicalNames()
		{
			//Simply call the method in the proxy object
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
		} 

			public void GetOutputParameters()
		{
			//Simply call the method in the proxy object
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
		} 

			public void GetInputParameters()
		{
			//Simply call the method in the proxy object
			_GetInputParametersMethod.Invoke(_subassemblyProxy, null);
		} 

	}
}
